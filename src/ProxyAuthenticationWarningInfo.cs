using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Contains information about a server that needs credentials via a 401 prompt
    /// </summary>
    public class ProxyAuthenticationWarningInfo
    {
        /// <summary>
        /// Initialize the class using the data from the data pointer.
        /// </summary>
        /// <param name="data">Pointer to a WELVILIN_PROXY_AUTHENTICATION_REQUIRED_INFO_W structure.</param>
        public ProxyAuthenticationWarningInfo(IntPtr data)
        {
            this.MarshalData(data);
        }

        /// <summary>
        /// Gets the remote URL
        /// </summary>
        public string RemoteUrl
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the proxy URL.
        /// </summary>
        /// <remarks>
        /// Will be a non-blank string for credentials to the proxy if <see cref="RemoteUrl"/> is not a proxy.
        /// </remarks>
        public string ProxyUrl
        {
            get;
            private set;
        }

        /// <summary>
        /// Structure based on the NI_PKG_PROXY_AUTHENTICATION_REQUIRED_INFO_W structure.
        /// Used to marshal the native data into a managed form.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WELVILIN_PROXY_AUTHENTICATION_REQUIRED_INFO_W
        {
            /// <summary>
            /// LPWStr fields are copied into managed strings when the structure is read, so the
            /// result does not refer back to native memory. A zero pointer gives null.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string remoteUrl;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string proxyUrl;
        }

        /// <summary>
        /// Copies the data from the pointer into the managed structure.
        /// </summary>
        /// <param name="data">Pointer to the WELVILIN_PROXY_AUTHENTICATION_REQUIRED_INFO_W structure.</param>
        private void MarshalData(IntPtr data)
        {
            // Reading the structure copies the strings but does not free the native memory; that
            // stays with whoever owns it.
            var parsedData = Marshal.PtrToStructure<WELVILIN_PROXY_AUTHENTICATION_REQUIRED_INFO_W>(data);
            this.RemoteUrl = parsedData.remoteUrl;
            this.ProxyUrl = parsedData.proxyUrl;
        }

        /// <summary>
        /// Convert the native data into a collection of this class's type.
        /// </summary>
        /// <param name="data">Pointer to the native memory to convert</param>
        /// <param name="itemCount">Count of items in the native memory pointed to by <paramref name="data"/></param>
        /// <returns><see cref="IReadOnlyCollection{T}"/> containing the marshalled data</returns>
        public static IReadOnlyCollection<ProxyAuthenticationWarningInfo> MarshalList(IntPtr data, UIntPtr itemCount)
        {
            IntPtr currentItem = data;
            ulong count = itemCount.ToUInt64();

            var items = new List<ProxyAuthenticationWarningInfo>();
            // The count is kept as ulong, so the full pointer-sized range is accepted. The first
            // item is read at data itself, and the pointer advances only after that item has been
            // built.
            for (ulong index = 0; index < count; index++)
            {
                var warningInfo = new ProxyAuthenticationWarningInfo(currentItem);
                // The stride is the marshalled size of two string pointers: 16 bytes in a 64-bit
                // process, 8 in a 32-bit one.
                currentItem = IntPtr.Add(currentItem, Marshal.SizeOf<WELVILIN_PROXY_AUTHENTICATION_REQUIRED_INFO_W>());
                items.Add(warningInfo);
            }
            return items;
        }
    }
}
