/*
 * Contract for objects that take a string name through an Initialize call.
 */
namespace Norlebex.Core.IoC.NamedInitialization
{
    public interface INamedInitialization
    {
        void Initialize(string name);
    }
}
