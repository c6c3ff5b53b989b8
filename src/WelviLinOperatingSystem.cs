namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// All and Any are placeholders, not real systems; they need translating into the list of
    /// concrete systems before use.
    /// </summary>
    public enum WelviLinOperatingSystem : uint
    {
        // 0 is unused
        Unspecified = 0,
        Unknown = 1,
        All = 2,
        /* note that All and Any require a lookup to translate it to
         * the full list of operating systems */
        Any = 3,
        Windows = 4,
        Mac = 5,
        Linux = 6,

        /// <summary>
        /// MaxCount is 7 and must stay last.
        /// </summary>
        MaxCount
    }
}
