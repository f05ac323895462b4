namespace Norlebex.Core.Presentation
{
    /// <summary>
    /// Base of process-wide unique ids of one kind; two ids of the same kind are equal when their numbers are.
    /// </summary>
    /// <typeparam name="TSelf">the derived id type.</typeparam>
    public abstract class UniqueId<TSelf> where TSelf : UniqueId<TSelf>
    {
        private readonly int _internalId;

        protected UniqueId(int internalId)
        {
            _internalId = internalId;
        }

        public override bool Equals(object obj)
        {
            var other = obj as TSelf;
            return other != null && other._internalId == _internalId;
        }

        public override int GetHashCode()
        {
            return _internalId;
        }
    }
}
