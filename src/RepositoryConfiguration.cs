using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// A class that encapsulates repository configuration.
    /// </summary>
    public class RepositoryConfiguration
    {
        /// <summary>
        /// Field order and types must match the native record exactly, because the struct is read
        /// with its default sequential layout.
        /// </summary>
        struct WELVILIN_REPO_INFO
        {
            public IntPtr Name;
            public int Enabled;
            public int Configurable;
            public IntPtr Uri;
            public UIntPtr AttributesLength;
            public IntPtr AttributeNames;
            public IntPtr AttributeValues;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RepositoryConfiguration(IntPtr data)
        {
            MarshalData(data);
        }

        /// <summary>
        /// The repository name.
        /// </summary>
        public String Name { get; internal set; }

        /// <summary>
        /// Whether the repository is enabled or not.
        /// </summary>
        public Boolean Enabled { get; internal set; }

        /// <summary>
        /// Whether the repository configuration is configurable or not.
        /// </summary>
        public Boolean Configurable { get; internal set; }

        /// <summary>
        /// The URI of the repository.
        /// </summary>
        public String Uri { get; internal set; }

        /// <summary>
        /// Key/value dictionary of optional attributes describing the repository.
        /// </summary>
        public Dictionary<String, String> Attributes { get; internal set; }

        private void MarshalData(IntPtr data)
        {
            var repoInfo = (WELVILIN_REPO_INFO)Marshal.PtrToStructure(data, typeof(WELVILIN_REPO_INFO));
            this.Name = Marshal.PtrToStringUni(repoInfo.Name);
            // Any nonzero value counts as true.
            this.Enabled = repoInfo.Enabled != 0;
            this.Configurable = repoInfo.Configurable != 0;
            this.Uri = Marshal.PtrToStringUni(repoInfo.Uri);
            this.Attributes = this.MarshalDictionary(repoInfo.AttributeNames, repoInfo.AttributeValues, repoInfo.AttributesLength);
        }

        private Dictionary<String, String> MarshalDictionary(IntPtr dataNames, IntPtr dataValues, UIntPtr dataLen)
        {
            // Only the low 32 bits of the native count are kept. A zero count, or one whose 32-bit
            // value goes past Int32.MaxValue and turns negative, returns null.
            Int32 len = (Int32)(UInt32)dataLen;

            if (len < 1)
            {
                // This returns null rather than an empty dictionary, so callers must check
                // Attributes for null.
                return null;
            }

            var dict = new Dictionary<String, String>();

            for (var i = 0; i < len; i++)
            {
                // Both arrays hold one pointer per entry, so entry 2 is read at offset 16 on a
                // 64-bit process and offset 8 on a 32-bit one.
                IntPtr namePtr = (IntPtr)Marshal.PtrToStructure(dataNames + (i * IntPtr.Size), typeof(IntPtr));
                IntPtr valuePtr = (IntPtr)Marshal.PtrToStructure(dataValues + (i * IntPtr.Size), typeof(IntPtr));

                // Add throws on a duplicate name, and also on a null name pointer, which gives a
                // null key. A null value pointer only stores a null value.
                dict.Add(Marshal.PtrToStringUni(namePtr), Marshal.PtrToStringUni(valuePtr));
            }

            return dict;
        }
    }
}
