namespace Norlebex.Core
{
    using System;

    /// <summary>
    /// An EventArgs implementation that replaces the most common use case: passing only a single value.
    /// </summary>
    public class EventArgs<TData> : EventArgs
    {
        public EventArgs(TData data)
        {
            Data = data;
        }

        public TData Data { get; private set; }

        public override string ToString()
        {
            // A null Data renders as an empty string.
            return Format.Invariant("{0}", Data);
        }
    }
}
