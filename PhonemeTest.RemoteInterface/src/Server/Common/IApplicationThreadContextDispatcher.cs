/*
 * Contract for running container-based work on the application thread and getting back its result.
 */
namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    using System;
    using Norlebex.PhonemeTest.RemoteInterface.Infrastructure;

    public interface IApplicationThreadContextDispatcher
    {
        TResult ExecuteOnApplicationThread<TResult>(Func<IContainer, TResult> executionLogic);
    }
}
