/*
 * Immutable record that pairs a service type with an already-built instance and a lifetime for
 * container registration. The constructor rejects a null type or instance through Guard. The
 * lifetime, being an enum, needs no check.
 */
using System;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Infrastructure
{
    public class DiContainerRegistration
    {
        public enum LifetimeType
        {
            Singleton,
            ExternallyControlled
        }

        public DiContainerRegistration(Type type, object instance, LifetimeType lifetime)
        {
            Type = Guard.ArgumentNotNull(type, "type");
            Instance = Guard.ArgumentNotNull(instance, "instance");
            Lifetime = lifetime;
        }

        public Type Type { get; private set; }

        public object Instance { get; private set; }

        public LifetimeType Lifetime { get; private set; }
    }
}
