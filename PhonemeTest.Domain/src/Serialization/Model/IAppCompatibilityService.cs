/*
 * Computes the minimum application Version needed for a model node.
 */
using System;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    public interface IAppCompatibilityService
    {
        Version GetMinimumRequiredApplicationVersion(IModelNode objectModel);
    }
}
