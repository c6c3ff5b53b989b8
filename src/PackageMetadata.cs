using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Describes package metadata
    /// </summary>
    public class PackageMetadata
    {
        /// <summary>
        /// Initialize the class using the data from the data pointer.
        /// </summary>
        /// <param name="data">Pointer to a WELVILIN_PACKAGE_INFO structure.</param>
        public PackageMetadata(IntPtr data)
        {
            // All properties are filled here from the native structure. Strings are copied, so the
            // native memory only has to stay valid until the constructor returns.
            MarshalData(data);
        }

        /// <summary>
        /// Name of the package
        /// </summary>
        public string PackageName { get; internal set; }
        /// <summary>
        /// Source of the package
        /// </summary>
        public string Source { get; internal set; }
        /// <summary>
        /// Package version
        /// </summary>
        public string Version { get; internal set; }

        /// <summary>
        /// Read from Attributes rather than from a native field. A missing entry yields an empty
        /// string, never null.
        /// </summary>
        public string DisplayVersion
        {
            get
            {
                string displayVersion;
                if (!Attributes.TryGetValue("DisplayVersion", out displayVersion))
                {
                    displayVersion = string.Empty;
                }
                return displayVersion;
            }
        }

        /// <summary>
        /// Section Name
        /// </summary>
        public string Section { get; internal set; }
        /// <summary>
        /// Priority
        /// </summary>
        public WelviLinPriority Priority { get; internal set; }
        /// <summary>
        /// Architecture of the package
        /// </summary>
        public string Architecture { get; internal set; }
        /// <summary>
        /// Is this package essential?
        /// </summary>
        public bool Essential { get; internal set; }
        /// <summary>
        /// Dependencies
        /// </summary>
        public string[] Depends { get; internal set; }
        /// <summary>
        /// Pre-Dependencies
        /// </summary>
        public string[] PreDepends { get; internal set; }
        /// <summary>
        /// Rcommendations
        /// </summary>
        public string[] Recommends { get; internal set; }
        /// <summary>
        /// Suggestions
        /// </summary>
        public string[] Suggests { get; internal set; }
        /// <summary>
        /// What does this package break?
        /// </summary>
        public string[] Breaks { get; internal set; }
        /// <summary>
        /// Package Conflicts
        /// </summary>
        public string[] Conflicts { get; internal set; }
        /// <summary>
        /// What does this package provide?
        /// </summary>
        public string[] Provides { get; internal set; }
        /// <summary>
        /// List of package replacements
        /// </summary>
        public string[] Replaces { get; internal set; }
        /// <summary>
        /// List of package enhancements
        /// </summary>
        public string[] Enhances { get; internal set; }
        /// <summary>
        /// Size of the package when installed
        /// </summary>
        public ulong InstalledSize { get; internal set; }
        /// <summary>
        /// Maintainer of the package
        /// </summary>
        public string Maintainer { get; internal set; }
        /// <summary>
        /// Package description
        /// </summary>
        public string Description { get; internal set; }
        /// <summary>
        /// Package homepage
        /// </summary>
        public string Homepage { get; internal set; }
        /// <summary>
        /// Size of the package
        /// </summary>
        public ulong Size { get; internal set; }
        /// <summary>
        /// Filename of the package
        /// </summary>
        public string Filename { get; internal set; }
        /// <summary>
        /// Which plugin provided this package?
        /// </summary>
        public WelviLinPlugin Plugin { get; internal set; }
        /// <summary>
        /// Release notes for the package
        /// </summary>
        public string ReleaseNotes { get; internal set; }
        /// <summary>
        /// Hardware support for the package
        /// </summary>
        public string HardwareSupport { get; internal set; }
        /// Extra string tags to classify the package
        public string Tags { get; internal set; }
        /// <summary>
        /// Does this package need to be visible to the user?
        /// </summary>
        public bool UserVisible { get; internal set; }
        /// <summary>
        /// DO NOT USE. FOR INTERNAL USE ONLY.
        /// </summary>
        public string RepositoryName { get; internal set; }
        /// <summary>
        /// Additional metadata
        /// </summary>
        public Dictionary<string, string> Attributes { get; internal set; }

        /// <summary>
        /// Marshall array of pointers to WELVILIN_PACKAGE_INFO data into a simpler class
        /// </summary>
        /// <param name="data">The pointer to the array of pointers</param>
        /// <param name="length">The length of the array</param>
        /// <returns>A list of PackageMetadata objects</returns>
        public static List<PackageMetadata> MarshallPackageMetadata(IntPtr data, Int64 length)
        {
            var ret = new List<PackageMetadata>();

            // data points to an array of pointers, each to a separate structure, so the stride is
            // IntPtr.Size. In a 64-bit process element 3 is read at data + 24. A length of zero or
            // less gives an empty list.
            for (int i = 0; i < length; ++i)
            {
                IntPtr curPtr = (IntPtr)Marshal.PtrToStructure(IntPtr.Add(data, i * IntPtr.Size), typeof(IntPtr));
                ret.Add(new PackageMetadata(curPtr));
            }

            return ret;
        }

        /// <summary>
        /// Marshall an array of WELVILIN_PACKAGE_INFO data into a simpler class
        /// </summary>
        /// <param name="data">The pointer the array</param>
        /// <param name="length">The length fo the array</param>
        /// <returns>A list of PackageMetadata objects</returns>
        public static List<PackageMetadata> MarshallPackageMetadataArray(IntPtr data, Int64 length)
        {
            var ret = new List<PackageMetadata>();

            // Here the structures sit side by side, so the stride is the marshalled structure size
            // rather than the pointer size.
            var structSize = Marshal.SizeOf(typeof(WELVILIN_PACKAGE_INFO));

            for (int i = 0; i < length; ++i)
            {
                IntPtr curPtr = IntPtr.Add(data, i * structSize);
                ret.Add(new PackageMetadata(curPtr));
            }

            return ret;

        }

        /// <summary>
        /// Structure based on the NI_PKG_PACKAGE_INFO structure. Used to marshal the native data into a managed form.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WELVILIN_PACKAGE_INFO
        {
            /// <summary>
            /// Field order and types must match the native layout exactly. Sequential layout places
            /// fields in declaration order, so adding, removing or reordering one shifts every
            /// later field.
            /// </summary>
            public IntPtr PackageName;

            public IntPtr Source;

            public IntPtr Version;

            public IntPtr Section;

            public Int32 Priority;

            public IntPtr Architecture;

            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "Essential", Justification = "Defined by interop struct.")]
            public Int32 Essential;

            /// <summary>
            /// Each list is a pointer-sized unsigned count followed by a pointer to an array of
            /// string pointers. MarshalData pairs each count with its array by name.
            /// </summary>
            public UIntPtr DependsLength;

            public IntPtr Depends;

            public UIntPtr PreDependsLength;

            public IntPtr PreDepends;

            public UIntPtr RecommendsLength;

            public IntPtr Recommends;

            public UIntPtr SuggestsLength;

            public IntPtr Suggests;

            public UIntPtr BreaksLength;

            public IntPtr Breaks;

            public UIntPtr ConflictsLength;

            public IntPtr Conflicts;

            public UIntPtr ProvidesLength;

            public IntPtr Provides;

            public UIntPtr ReplacesLength;

            public IntPtr Replaces;

            public UIntPtr EnhancesLength;

            public IntPtr Enhances;

            /// <summary>
            /// 32-bit on the native side; MarshalData widens it to ulong through uint.
            /// </summary>
            public Int32 InstalledSize;

            public IntPtr Maintainer;

            public IntPtr Description;

            public IntPtr Homepage;

            public Int32 Size;

            public IntPtr Filename;

            public Int32 Plugin;

            public IntPtr RepositoryName;

            /// <summary>
            /// One count covers both the name array and the value array, which are read with the
            /// same index.
            /// </summary>
            public UIntPtr AttributesLength;

            public IntPtr AttributeNames;

            public IntPtr AttributeValues;
        };

        /// <summary>
        /// Copies the data from the pointer into the managed structure.
        /// </summary>
        /// <param name="data">Pointer to the WELVILIN_PACKAGE_INFO structure.</param>
        private void MarshalData(IntPtr data)
        {
            // Marshal out the structure
            var parsedData = (WELVILIN_PACKAGE_INFO)Marshal.PtrToStructure(data, typeof(WELVILIN_PACKAGE_INFO));

            // Convert/copy everything
            PackageName = Marshal.PtrToStringUni(parsedData.PackageName);
            Version = Marshal.PtrToStringUni(parsedData.Version);
            Source = Marshal.PtrToStringUni(parsedData.Source);
            Section = Marshal.PtrToStringUni(parsedData.Section);
            // Cast without a range check; an undefined native value is kept as its raw number.
            Priority = (WelviLinPriority)parsedData.Priority;
            Architecture = Marshal.PtrToStringUni(parsedData.Architecture);
            // Any positive value counts as true; zero and negative values give false.
            Essential = parsedData.Essential > 0;

            // Marshall arrays
            Depends = MarshalStringArray(parsedData.Depends, parsedData.DependsLength);
            // Empty lists come back as null, not as empty arrays, so each list property must be
            // checked for null.
            PreDepends = MarshalStringArray(parsedData.PreDepends, parsedData.PreDependsLength);
            Recommends = MarshalStringArray(parsedData.Recommends, parsedData.RecommendsLength);
            Suggests = MarshalStringArray(parsedData.Suggests, parsedData.SuggestsLength);
            Breaks = MarshalStringArray(parsedData.Breaks, parsedData.BreaksLength);
            Conflicts = MarshalStringArray(parsedData.Conflicts, parsedData.ConflictsLength);
            Provides = MarshalStringArray(parsedData.Provides, parsedData.ProvidesLength);
            Replaces = MarshalStringArray(parsedData.Replaces, parsedData.ReplacesLength);
            Enhances = MarshalStringArray(parsedData.Enhances, parsedData.EnhancesLength);

            // The cast to uint reads the 32-bit field as unsigned, so a native value of 0xFFFFFFFF
            // becomes 4294967295 rather than -1.
            InstalledSize = (uint)parsedData.InstalledSize;
            Maintainer = Marshal.PtrToStringUni(parsedData.Maintainer);
            Description = Marshal.PtrToStringUni(parsedData.Description);
            Homepage = Marshal.PtrToStringUni(parsedData.Homepage);
            Size = (uint)parsedData.Size;
            Filename = Marshal.PtrToStringUni(parsedData.Filename);
            Plugin = (WelviLinPlugin)parsedData.Plugin;
            RepositoryName = Marshal.PtrToStringUni(parsedData.RepositoryName);

            // Marshal dictionary
            Attributes = MarshalDictionary(parsedData.AttributeNames, parsedData.AttributeValues, parsedData.AttributesLength);

            string releaseNotes, hardwareSupport, userVisibleString;
            string tags = string.Empty;

            Attributes.TryGetValue("ReleaseNotes", out releaseNotes);
            Attributes.TryGetValue("HardwareSupport", out hardwareSupport);
            Attributes.TryGetValue("UserVisible", out userVisibleString);
            Attributes.TryGetValue("Tags", out tags);

            // TryGetValue sets its out parameter to null when the key is missing, even for the
            // pre-set tags. These fallbacks are what guarantee empty strings.
            ReleaseNotes = releaseNotes ?? string.Empty;
            HardwareSupport = hardwareSupport ?? string.Empty;
            Tags = tags ?? string.Empty;
            // Case-insensitive match against "yes". A missing attribute compares against null and
            // gives false, as does any other value such as "true".
            UserVisible = string.Compare("yes", userVisibleString, true) == 0;
        }

        /// <summary>
        /// Marshal an array of c-style strings to a managed array
        /// </summary>
        /// <param name="data">Address of the string array</param>
        /// <param name="dataLen">The length of the string array</param>
        /// <returns>The managed string array, or null if the array is empty.</returns>
        private string[] MarshalStringArray(IntPtr data, UIntPtr dataLen)
        {
            int length = (int)(uint)dataLen;
            // A zero count returns before data is touched, so data may be zero when the count is
            // zero.
            if (length < 1)
            {
                return null;
            }

            string[] ret = new string[length];
            for (int i = 0; i < length; ++i)
            {
                // Each slot holds a pointer to a null-terminated UTF-16 string. The copy is
                // trimmed of surrounding white space.
                IntPtr dep = (IntPtr)(Marshal.PtrToStructure(data + (i * IntPtr.Size), typeof(IntPtr)));
                ret[i] = Marshal.PtrToStringUni(dep).Trim();
            }

            return ret;
        }

        /// <summary>
        /// Marshal an array of c-style strings that are keys and an array of strings that are the values into a .NET dictionary.
        /// </summary>
        /// <param name="dataNames">Locaiton of the key array</param>
        /// <param name="dataValues">Location of the values array</param>
        /// <param name="dataLen">The length of both arrays (there should be no mismatch).</param>
        /// <returns>A Dictionary of string,string that contains all the metadata attributes for the package.</returns>
        private Dictionary<string, string> MarshalDictionary(IntPtr dataNames, IntPtr dataValues, UIntPtr dataLen)
        {
            var ret = new Dictionary<string, string>();

            int length = (int)(uint)dataLen;
            // Unlike the string lists, an empty attribute set yields an empty dictionary.
            // Attributes is therefore never null, and the lookups in MarshalData need no null
            // check.
            if (length < 1)
            {
                return ret;
            }

            // Keys are compared case-sensitively. A duplicate key makes Dictionary.Add throw
            // ArgumentException, which fails construction of the whole PackageMetadata.
            for (int i = 0; i < length; ++i)
            {
                // Get current key/value strings
                IntPtr key = (IntPtr)Marshal.PtrToStructure(dataNames + (i * IntPtr.Size), typeof(IntPtr));
                IntPtr value = (IntPtr)Marshal.PtrToStructure(dataValues + (i * IntPtr.Size), typeof(IntPtr));

                // Add entry to dictionary
                ret.Add(Marshal.PtrToStringUni(key), Marshal.PtrToStringUni(value));
            }

            return ret;
        }

     }
}
