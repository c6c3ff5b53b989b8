using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Holds information for displaying an eula associated with a package to the user.
    /// </summary>
    public class EulaDisplayInfo
    {
        /// <summary>
        /// Field order and types must match the native layout exactly, since PtrToStructure copies
        /// fields sequentially by position.
        /// </summary>
        private struct WELVILIN_EULA_INFO
        {
            public IntPtr EulaPackageInfo;
            public IntPtr EulaFilePath;
            public IntPtr EulaContentType;
            /// <summary>
            /// UIntPtr matches the native size_t width, so the struct lays out correctly in both
            /// 32-bit and 64-bit processes.
            /// </summary>
            public UIntPtr PackagesArrayLength;
            public IntPtr PackagesArray;
        }

        /// <summary>
        /// Constructs an <see cref="EulaDisplayInfo"/>.
        /// </summary>
        /// <param name="data">The pointer to the structure containing the data for this eula info.</param>
        public EulaDisplayInfo(IntPtr data)
        {
            MarshalData(data);
        }

        /// <summary>
        /// Gets the metadata for the package that is associated with the eula.
        /// </summary>
        public PackageMetadata EulaPackageInfo { get; private set; }

        /// <summary>
        /// Gets the path pointing to the eula on the users's machine.
        /// </summary>
        public string EulaFilePath { get; private set; }

        /// <summary>
        /// Gets the content type of the eula.
        /// </summary>
        public string EulaContentType { get; private set; }

        /// <summary>
        /// Gets the list of packages that are associated with the eula.
        /// </summary>
        public List<PackageMetadata> Packages { get; private set; }

        private void MarshalData(IntPtr data)
        {
            // Copies the native struct into managed memory; the pointers inside it still refer to
            // native memory that must stay valid until marshalling finishes.
            var eulaInfo = (WELVILIN_EULA_INFO)Marshal.PtrToStructure(data, typeof(WELVILIN_EULA_INFO));

            EulaPackageInfo = new PackageMetadata(eulaInfo.EulaPackageInfo);
            // The path is read as UTF-16 but the content type below is read as ANSI, matching how
            // the native side encodes each field.
            EulaFilePath = (eulaInfo.EulaFilePath != IntPtr.Zero) ? Marshal.PtrToStringUni(eulaInfo.EulaFilePath) : null;
            EulaContentType = (eulaInfo.EulaContentType != IntPtr.Zero) ? Marshal.PtrToStringAnsi(eulaInfo.EulaContentType) : null;
            Packages = PackageMetadata.MarshallPackageMetadataArray(eulaInfo.PackagesArray, (long)eulaInfo.PackagesArrayLength.ToUInt64());
        }
    }
}
