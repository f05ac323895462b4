namespace Norlebex.PhonemeTest.ApplicationServices.Patient
{
    /// <summary>
    /// Controls the use of transaction
    /// </summary>
    public class TransactionConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionConfiguration"/> class.
        /// </summary>
        /// <param name="isTransactionSupported">True if transaction is used</param>
        public TransactionConfiguration(bool isTransactionSupported)
        {
            // Only read by BeginTransaction; when it is false, that method returns null instead of
            // a transaction.
            IsTransactionSupported = isTransactionSupported;
        }

        /// <summary>
        /// Gets a value indicating whether [is transaction supported].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is transaction supported]; otherwise, <c>false</c>.
        /// </value>
        public bool IsTransactionSupported { get; private set; }
    }
}
