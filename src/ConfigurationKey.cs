/*
 * Holds one key and value string pair, set directly or copied from unmanaged memory that points to
 * a native struct of two UTF-16 string pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace NationalInstruments.PackageManagement.Api
{
    public class ConfigurationKey
    {
        /// <summary>
        /// Field order matters, since PtrToStructure reads the native memory in sequential layout
        /// with the key pointer first.
        /// </summary>
        private struct WELVILIN_CONFIG_INFO
        {
            public IntPtr KeyName;
            public IntPtr Value;
        }

        public ConfigurationKey(IntPtr data)
        {
            MarshalData(data);
        }

        public ConfigurationKey(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }
        public string Value { get; set; }

        private void MarshalData(IntPtr data)
        {
            WELVILIN_CONFIG_INFO configInfo = (WELVILIN_CONFIG_INFO)Marshal.PtrToStructure(data, typeof(WELVILIN_CONFIG_INFO));
            Key = Marshal.PtrToStringUni(configInfo.KeyName);
            // A zero pointer gives a null string here.
            Value = Marshal.PtrToStringUni(configInfo.Value);
        }
    }
}
