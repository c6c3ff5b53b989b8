using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Describes an operation that will be taken as part of the overall transaction.
    /// </summary>
    public class PackageTransactionInfo
    {
        /// <summary>
        /// Initialize the class using the data from the data pointer.
        /// </summary>
        /// <param name="data">Pointer to a WELVILIN_SOLVER_OPERATION_INFO structure.</param>
        public PackageTransactionInfo(IntPtr data)
        {
            MarshalData(data);
        }

        /// <summary>
        /// The type of transaction that will be taken with this affected package.
        /// </summary>
        public WelviLinSolverTransaction SolverTransactionType { get; private set; }

        /// <summary>
        /// The source package of this solver operation
        /// </summary>
        public PackageMetadata SourcePackage { get; private set; }

        /// <summary>
        /// The target package of this solver operation
        /// </summary>
        public PackageMetadata TargetPackage { get; private set; }

        /// <summary>
        /// Structure based on the WELVILIN_SOLVER_OPERATION_INFO structure. Used to marshal the native data into a managed form.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WELVILIN_SOLVER_OPERATION_INFO
        {
            /// <summary>
            /// Marshals as the enum's underlying type, which must match the native field size for
            /// the two pointers to line up.
            /// </summary>
            public WelviLinSolverTransaction SolverTransactionType;

            public IntPtr SourcePackageInfo;

            public IntPtr TargetPackageInfo;
        };

        /// <summary>
        /// Copies the data from the pointer into the managed structure.
        /// </summary>
        /// <param name="data">Pointer to the WELVILIN_SOLVER_OPERATION_INFO structure.</param>
        private void MarshalData(IntPtr data)
        {
            // Marshal out the structure
            var parsedData = (WELVILIN_SOLVER_OPERATION_INFO)Marshal.PtrToStructure(data, typeof(WELVILIN_SOLVER_OPERATION_INFO));

            SolverTransactionType = parsedData.SolverTransactionType;
            // Neither package pointer is compared with zero here, unlike in SolverProblem and
            // SolverSolution. Both must point to valid package structures.
            SourcePackage = new PackageMetadata(parsedData.SourcePackageInfo);
            TargetPackage = new PackageMetadata(parsedData.TargetPackageInfo);
        }


    }
}
