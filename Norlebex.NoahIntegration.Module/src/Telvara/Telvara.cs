/*
 * Recovers the Telvara wrapper class behind a public interface so that its COM object can be used.
 * Cast captures the object, and To does an as-cast that throws ArgumentException naming both types
 * and INoahFactory when the object is null or a different implementation.
 */
using System;
using Norlebex.Core;

namespace Norlebex.NoahIntegration.Module.Telvara
{
    public static class Telvara
    {
        /// <summary>
        /// Converts a public interface back to the wrapper class that holds the COM object, e.g.
        /// Telvara.Cast(action).To&lt;Noah3Action&gt;().
        /// </summary>
        internal static Caster<TP> Cast<TP>(TP publicTypeObject) where TP : class
        {
            return new Caster<TP>(publicTypeObject);
        }

        internal class Caster<TP> where TP : class
        {
            private readonly TP _publicTypeObject;

            public Caster(TP publicTypeObject)
            {
                _publicTypeObject = publicTypeObject;
            }

            /// <summary>
            /// TI must derive from TP, so only downcasts compile:
            /// Cast(action).To&lt;Noah3Module&gt;() is rejected at compile time.
            /// </summary>
            internal TI To< TI >() where TI : class, TP
            {
                var internalTypeObject = _publicTypeObject as TI;
                // A null input also reaches this branch, because as-casting null yields null.
                if (internalTypeObject == null)
                {
                    throw new ArgumentException(Format.Invariant("{0} must be a {1}, ensure that all noah instances are created via {2}", typeof(TP), typeof(TI), typeof(INoahFactory)));
                }
                return internalTypeObject;
            }
        }
    }
}
