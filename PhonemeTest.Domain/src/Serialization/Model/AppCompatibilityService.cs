/*
 * Reports, for any model node, the minimum application version to record on serialization; this
 * implementation returns null for every model.
 */
using System;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.PhonemeTest.Domain.Configuration;

namespace Norlebex.PhonemeTest.Domain.Serialization.Model
{
    public class AppCompatibilityService : IAppCompatibilityService
    {
        public Version GetMinimumRequiredApplicationVersion(IModelNode objectModel)
        {
            return null;
        }
    }
}
