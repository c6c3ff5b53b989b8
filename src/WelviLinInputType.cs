namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Each member names the native type a value is passed as. NarrowCharPtr and Utf8CharPtr share
    /// the same char pointer type and differ only in encoding.
    /// </summary>
    public enum WelviLinInputType : uint
    {
        NotSet = 0,
        /// @c bool
        Bool,
        /// @c int64_t
        I64,
        /// @c uint64_t
        U64,
        /// @c size_t
        SizeT,
        /// @c char*
        NarrowCharPtr,
        /// @c char*
        Utf8CharPtr,
        /// @c wchar_t*
        WideCharPtr,
        /// @c void* to function
        FunctionPtr,
        /// A void pointer to a resource
        ObjectPtr,

        /// <summary>
        /// MaxCount stays last so it counts the input types.
        /// </summary>
        MaxCount
    }
}
