/*
 * Contract that receives a reflected method together with the target object it belongs to.
 */
using System.Reflection;

namespace Norlebex.Core.IoC.DeferredInjection
{
    public interface IDeferredMethodInjectionHandler
    {
        void InjectDeferred(MethodInfo info, object target);
    }
}
