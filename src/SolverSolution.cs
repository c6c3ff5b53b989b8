using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Describes a solver solution.
    /// </summary>
    public class SolverSolution
    {
        /// <summary>
        /// Initialize the class using the data from the data pointer.
        /// </summary>
        /// <param name="data">Pointer to a WELVILIN_SOLVER_SOLUTION_INFO structure.</param>
        public SolverSolution(IntPtr data)
        {
            MarshalData(data);
        }

        /// <summary>
        /// Result of the solution
        /// </summary>
        public WelviLinSolverSolution Solution { get; private set; }

        /// <summary>
        /// solution option index
        /// </summary>
        public int SolutionIndex { get; private set; }

        /// <summary>
        /// The source package of this solution
        /// </summary>
        public PackageMetadata Package { get; private set; }

        /// <summary>
        /// The target package of the solution
        /// </summary>
        public PackageMetadata ReplacementPackage { get; private set; }

        /// <summary>
        /// The dependency name
        /// </summary>
        public string RelationDependencyName { get; private set; }

        /// <summary>
        /// The dependency version
        /// </summary>
        public string RelationDependencyVersion { get; private set; }

        /// <summary>
        /// The dependency operation
        /// </summary>
        public string RelationDependencyOperation { get; private set; }

        /// <summary>
        /// Marshal an array of WELVILIN_SOLVER_SOLUTION_INFO data into a simpler class
        /// </summary>
        /// <param name="data">The pointer directly to the array</param>
        /// <param name="length">The length of the array</param>
        /// <returns>A list of SolverSolution objects</returns>
        public static List<SolverSolution> MarshallSolverSolutions(IntPtr data, Int64 length)
        {
            var ret = new List<SolverSolution>();
            var struct_size = Marshal.SizeOf(typeof(WELVILIN_SOLVER_SOLUTION_INFO));
            for (int i = 0; i < length; ++i)
            {
                // data points straight at the first structure. Elements are one marshalled
                // structure apart, so element 2 starts at data + 2 ×
                // Marshal.SizeOf(WELVILIN_SOLVER_SOLUTION_INFO). A length of zero or less gives an
                // empty list.
                var curPtr = IntPtr.Add(data, i * struct_size);
                ret.Add(new SolverSolution(curPtr));
            }

            return ret;
        }

        /// <summary>
        /// Structure based on the WELVILIN_SOLVER_SOLUTION_INFO structure. Used to marshal the native data into a managed form.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WELVILIN_SOLVER_SOLUTION_INFO
        {
            /// <summary>
            /// Marshals as the enum's underlying type, which must match the native field size for
            /// the later fields to line up.
            /// </summary>
            public WelviLinSolverSolution SolverSolution;

            /// <summary>
            /// Pointer-sized on the native side; MarshalData narrows it to int through uint.
            /// </summary>
            public UIntPtr SolutionIndex;

            public IntPtr PackageInfo;

            public IntPtr ReplacementPackageInfo;

            public IntPtr RelationDependencyName;

            public IntPtr RelationDependencyVersion;

            public IntPtr RelationDependencyOperation;
        };


        /// <summary>
        /// Copies the data from the pointer into the managed structure.
        /// </summary>
        /// <param name="data">Pointer to the WELVILIN_SOLVER_SOLUTION_INFO structure.</param>
        private void MarshalData(IntPtr data)
        {
            // Marshal out the structure
            var parsedData = (WELVILIN_SOLVER_SOLUTION_INFO)Marshal.PtrToStructure(data, typeof(WELVILIN_SOLVER_SOLUTION_INFO));
            Solution = parsedData.SolverSolution;
            SolutionIndex = (int)(uint)parsedData.SolutionIndex;
            // Only the package pointers are checked here. A zero string pointer already gives null
            // from PtrToStringUni, so absent relation strings come back as null.
            Package = parsedData.PackageInfo != IntPtr.Zero ? new PackageMetadata(parsedData.PackageInfo) : null;
            ReplacementPackage = parsedData.ReplacementPackageInfo != IntPtr.Zero ? new PackageMetadata(parsedData.ReplacementPackageInfo) : null;
            RelationDependencyName = Marshal.PtrToStringUni(parsedData.RelationDependencyName);
            RelationDependencyVersion = Marshal.PtrToStringUni(parsedData.RelationDependencyVersion);
            RelationDependencyOperation = Marshal.PtrToStringUni(parsedData.RelationDependencyOperation);
        }
    }
}
