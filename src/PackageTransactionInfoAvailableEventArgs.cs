namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Holds event arguments for the event handlers which handle the PackageTransactionInfoAvailable event.
    /// </summary>
    public class PackageTransactionInfoAvailableEventArgs : WelviLinEventArgs
    {
        /// <summary>
        /// Gets or sets the event argument containing the transaction info object.
        /// </summary>
        public PackageTransactionInfo TransactionInfo { get; set; }
    }
}
