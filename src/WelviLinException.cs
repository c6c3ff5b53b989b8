using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Exception thrown when API calls error out
    /// </summary>
    public class WelviLinException : Exception
    {
        /// <summary>
        /// Initialize the exception with the error
        /// </summary>
        /// <param name="err">The current error</param>
        public WelviLinException(WelviLinResult err)
        {
            Error = err;
            // An empty array here. Exceptions built from native data with no parameters carry null
            // Args instead, because MarshalParams returns null.
            Args = new string[] {};
            ChainedExceptions = new List<WelviLinException>();
        }

        /// <summary>
        /// Initialize the exception with the error and its arguments.
        /// </summary>
        /// <param name="err">The current error</param>
        /// <param name="args">The arguments to the error message</param>
        public WelviLinException(WelviLinResult err, string[] args)
        {
            Error = err;
            Args = args;
            ChainedExceptions = new List<WelviLinException>();
        }

        /// <summary>
        /// Initialize the exception with the error its arguments, and the session list of old exceptions (if any).
        /// </summary>
        /// <param name="err">The current error</param>
        /// <param name="args">The arguments to the error message</param>
        /// <param name="chainedExceptions">The previous result that caused this error.</param>
        public WelviLinException(WelviLinResult err, string[] args, IEnumerable<WelviLinException> chainedExceptions)
        {
            Error = err;
            Args = args;
            // The sequence is copied into a new list. A null argument makes ToList throw
            // ArgumentNullException.
            ChainedExceptions = chainedExceptions.ToList();
        }

        /// <summary>
        /// The error returned from the last API call
        /// </summary>
        public WelviLinResult Error { get; set; }
        /// <summary>
        /// Arguments to the error, stored as strings
        /// </summary>
        public string[] Args { get; set; }
        /// <summary>
        /// The exception, which caused this exception 
        /// </summary>
        public List<WelviLinException> ChainedExceptions { get; set; }

        /// <summary>
        /// String containing the error code and the stack trace.
        /// </summary>
        public override string Message
        {
            get
            {
                // Args and chained exceptions are not included. StackTrace is null until the
                // exception has been thrown, and concatenation turns that into an empty string.
                // Error prints as its enum name, or as a number if the value is undefined.
                return "ErrorCode: " + Error + " StackTrace: " + StackTrace;
            }
        }

        /// <summary>
        /// Convert a pointer to an array of WELVILIN_EXCEPTION_INFO pointers into a List of WelviLinException.
        /// </summary>
        /// <param name="data">Pointer to the array of pointers</param>
        /// <param name="count">Length of the array</param>
        /// <returns>A list of na WelviLinExceptions</returns>
        public static List<WelviLinException> MarshalExceptionInfoPointers(IntPtr data, Int64 count)
        {
            var asPointerList = new List<WelviLinException>();
            for (int i = 0; i < count; ++i)
            {
                // Array of pointers: one pointer hop per element, with a stride of IntPtr.Size.
                IntPtr structPtr = (IntPtr)Marshal.PtrToStructure(IntPtr.Add(data, i * IntPtr.Size), typeof(IntPtr));
                asPointerList.Add(MarshalData(structPtr));
            }
            return asPointerList;
                
        }

        /// <summary>
        /// Convert a pointer to an array of WelviLinExceptionInfos into a List of WelviLinException.
        /// </summary>
        /// <param name="data">Pointer to the array of structures</param>
        /// <param name="count">Length of the array</param>
        /// <returns>A list of WelviLinExceptions</returns>
        public static List<WelviLinException> MarshalExceptionInfoArray(IntPtr data, Int64 count)
        {
            var asList = new List<WelviLinException>();
            var structSize = Marshal.SizeOf(typeof(WELVILIN_EXCEPTION_INFO));
            for (int i = 0; i < count; ++i)
            {
                // Contiguous structures with the marshalled structure size as the stride.
                // MarshalData also uses this layout for each exception's chain.
                IntPtr curStructPtr = IntPtr.Add(data, i * structSize);
                asList.Add(MarshalData(curStructPtr));
            }
            return asList;
        }

        /// <summary>
        /// Structure based on the WELVILIN_EXCEPTION_INFO structure. Used to marshal the native data into a managed form.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WELVILIN_EXCEPTION_INFO
        {
            /// <summary>
            /// Read as a raw Int32 and cast to WelviLinResult in MarshalData, with no check that the
            /// value is defined.
            /// </summary>
            public Int32 Result;

            public IntPtr File;

            public Int32 Line;

            public UIntPtr ParamsLength;

            public IntPtr Params;

            public UIntPtr ChainedExceptionsLength;

            public IntPtr ChainedExceptions;
        }

        /// <summary>
        /// Marshal an WELVILIN_EXCEPTION_INFO structure into a .NET WelviLinException class.
        /// </summary>
        /// <param name="data">Pointer to the structure in memory.</param>
        /// <returns>A WelviLinException</returns>
        public static WelviLinException MarshalData(IntPtr data)
        {
            WELVILIN_EXCEPTION_INFO welvilinExceptionInfo = (WELVILIN_EXCEPTION_INFO)Marshal.PtrToStructure(data, typeof(WELVILIN_EXCEPTION_INFO));

            // marshall data into fields
            var error = welvilinExceptionInfo.Result;
            var file = Marshal.PtrToStringUni(welvilinExceptionInfo.File);
            var args = MarshalParams(welvilinExceptionInfo.Params, welvilinExceptionInfo.ParamsLength);
            // Recurses through MarshalExceptionInfoArray, so the whole native chain is copied
            // depth first before this exception is created.
            var chainedExceptions = MarshalExceptionInfoArray(welvilinExceptionInfo.ChainedExceptions, (uint)welvilinExceptionInfo.ChainedExceptionsLength);

            return new WelviLinException((WelviLinResult)error, args, chainedExceptions);
        }

        /// <summary>
        /// Marshal an array of c-style strings into a .NET strings array
        /// </summary>
        /// <param name="data">Address of the array to marshal</param>
        /// <param name="count">Length of the array</param>
        /// <returns>An array of strings, or null if the array is empty.</returns>
        private static string[] MarshalParams(IntPtr data, UIntPtr count)
        {
            int length = (int)(uint)count;
            // An empty parameter list gives null, not an empty array, and data is not read.
            if (length < 1)
            {
                return null;
            }
            var ret = new string[length];

            for (int i = 0; i < length; ++i)
            {
                IntPtr ptrStr = (IntPtr)(Marshal.PtrToStructure(data + (i * IntPtr.Size), typeof(IntPtr)));
                // Each parameter is copied from a null-terminated UTF-16 string and trimmed of
                // surrounding white space.
                ret[i] = Marshal.PtrToStringUni(ptrStr).Trim();
            }
            return ret;
        }
    }
}
