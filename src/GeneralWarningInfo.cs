using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary> Holds information for displaying a general warning to the user.
    /// </summary>
    public class GeneralWarningInfo
    {
        /// <summary>
        /// Field order is part of the native contract; reordering or resizing any field shifts
        /// every later offset and corrupts the read.
        /// </summary>
        private struct WELVILIN_GENERAL_WARNING_INFO
        {
            /// <summary>
            /// The welvilin result code.
            /// </summary>
            public WelviLinResult code;

            /// <summary>
            /// The file name where the warning occured. Useful for providing context for certain warnings.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public String fileName;

            /// <summary>
            /// The line number where the warning occured. Useful for providing context for certain warnings.
            /// </summary>
            public long lineNumber;

            /// <summary>
            /// The number of parameters associated with the warning.
            /// </summary>
            public UIntPtr paramsLength;

            /// <summary>
            /// Pointer to the array of string pointers holding the parameters of the warning.
            /// </summary>
            public IntPtr parameters;
        }

        /// <summary>Constructs a <see cref="GeneralWarningInfo" />.
        /// </summary>
        /// <param name="data">The pointer to the structure containing the data for this general warning info.</param>
        public GeneralWarningInfo(IntPtr data) => MarshalData(data);

        /// <summary>
        /// Gets the welvilin result code. This might convey the more granular information about the warning.
        /// </summary>
        public WelviLinResult Code { get; private set; }

        /// <summary>
        /// Gets the file name where the warning occured. Useful for providing context for certain warnings.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Gets the line number where the warning occured. Useful for providing context for certain warnings.
        /// </summary>
        public long LineNumber { get; private set; }

        /// <summary>
        /// Gets the list of parameters associated with the warning.
        /// </summary>
        public IReadOnlyCollection<string> Params { get; private set; }

        private void MarshalData(IntPtr data)
        {
            // The LPWStr field is converted to a managed string during this copy, so FileName does
            // not depend on native memory afterwards.
            var wrngInfo = Marshal.PtrToStructure<WELVILIN_GENERAL_WARNING_INFO>(data);

            Code = wrngInfo.code;
            FileName = wrngInfo.fileName;
            LineNumber = wrngInfo.lineNumber;

            // The native count is narrowed to int for Marshal.Copy; counts above int.MaxValue
            // would not fit.
            var paramsLength = (int)wrngInfo.paramsLength.ToUInt64();
            var paramsList = new List<string>();

            /**
             * WELVILIN_GENERAL_WARNING_INFO contains IntPtr for parameters, which is an array of string pointers.
             * We have to marshal those to a list of strings.
             */

            var ptrParams = new IntPtr[paramsLength];
            // Copies only the pointer values; each string is then read from native memory one by
            // one below. A warning without parameters may carry a null list, which is not read.
            if (paramsLength > 0)
            {
                Marshal.Copy(wrngInfo.parameters, ptrParams, 0, paramsLength);
            }

            for (int i = 0; i < ptrParams.Length; i++)
            {
                // Trim removes surrounding whitespace, so Params may differ from the raw native
                // text.
                paramsList.Add(Marshal.PtrToStringUni(ptrParams[i]).Trim());
            }

            Params = paramsList;
        }

        /// <summary> Converts the specified unmanaged memory list to an array of managed objects that contains the data in the unmanaged memory list.
        /// </summary>
        /// <param name="data">A pointer to the first element of the unmanaged memory list.</param>
        /// <param name="itemCount">Number of elements in the unmanaged memory list.</param>
        /// <returns>The <see cref="IReadOnlyCollection{GeneralWarningInfo}" /> containing the managed objects.
        /// </returns>
        public static IReadOnlyCollection<GeneralWarningInfo> MarshalList(IntPtr data, UIntPtr itemCount)
        {
            // The native array is contiguous, so each element starts one managed struct size past
            // the previous one. For example, with a size of 40 bytes, the third element starts 80
            // bytes past data.
            var dataPtr = data;
            var warngLen = itemCount.ToUInt64();
            var marshalledData = new List<GeneralWarningInfo>();

            // A count of zero yields an empty list without reading data.
            for (ulong i = 0; i < warngLen; i++)
            {
                var wrngData = new GeneralWarningInfo(dataPtr);
                // Marshal.SizeOf gives the marshalled size including padding, which must equal the
                // native element stride for this walk to stay aligned.
                dataPtr = IntPtr.Add(dataPtr, Marshal.SizeOf<WELVILIN_GENERAL_WARNING_INFO>());

                marshalledData.Add(wrngData);
            }

            return marshalledData;
        }
    }
}
