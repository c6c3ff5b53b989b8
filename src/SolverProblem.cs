using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Describes a solver problem.
    /// </summary>
    public class SolverProblem
    {
        /// <summary>
        /// Initialize the class using the data from the data pointer.
        /// </summary>
        /// <param name="data">Pointer to a WELVILIN_SOLVER_PROBLEM_INFO structure.</param>
        public SolverProblem(IntPtr data)
        {
            MarshalData(data);
        }

        /// <summary>
        /// Result of the operation
        /// </summary>
        public WelviLinResult ProblemResult { get; private set; }

        /// <summary>
        /// The source package of this problem
        /// </summary>
        public PackageMetadata SourcePackage { get; private set; }

        /// <summary>
        /// The target package of this problem
        /// </summary>
        public PackageMetadata TargetPackage { get; private set; }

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
        /// Possible solutions to the problem.
        /// </summary>
        public List<SolverSolution> Solutions { get; private set; }

        /// <summary>
        /// Marshall array of pointers to WELVILIN_SOLVER_PROBLEM_INFO data into a simpler class
        /// </summary>
        /// <param name="data">The pointer to the array of pointers</param>
        /// <param name="length">The length of the array</param>
        /// <returns>A list of SolverProblem objects</returns>
        public static List<SolverProblem> MarshallSolverProblems(IntPtr data, Int64 length)
        {
            var ret = new List<SolverProblem>();
            // data is read once to get the array's address. It points to a pointer to one
            // contiguous block of structures, not to an array of per-element pointers. It is
            // dereferenced even when length is zero, so it must always be a readable address.
            var ptr = (IntPtr)Marshal.PtrToStructure(data, typeof(IntPtr));
            var struct_size = Marshal.SizeOf(typeof(WELVILIN_SOLVER_PROBLEM_INFO));
            for (int i = 0; i < length; ++i)
            {
                
                // Element i starts at that address plus i times the marshalled structure size.
                var curPtr = IntPtr.Add(ptr, i * struct_size);
                ret.Add(new SolverProblem(curPtr));
            }

            return ret;
        }

        /// <summary>
        /// Structure based on the WELVILIN_SOLVER_PROBLEM_INFO structure. Used to marshal the native data into a managed form.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WELVILIN_SOLVER_PROBLEM_INFO
        {
            /// <summary>
            /// An enum field marshals as the enum's underlying type, which must match the size of
            /// the native field.
            /// </summary>
            public WelviLinResult Result;

            public IntPtr SourcePackageInfo;

            public IntPtr TargetPackageInfo;

            public IntPtr RelationDependencyName;

            public IntPtr RelationDependencyVersion;

            public IntPtr RelationDependencyOperation;

            public UIntPtr SolutionInfoArrayLength;

            public IntPtr SolutionInfoArray;
        };

        /// <summary>
        /// Copies the data from the pointer into the managed structure.
        /// </summary>
        /// <param name="data">Pointer to the WELVILIN_SOLVER_PROBLEM_INFO structure.</param>
        private void MarshalData(IntPtr data)
        {
            // Marshal out the structure
            var parsedData = (WELVILIN_SOLVER_PROBLEM_INFO)Marshal.PtrToStructure(data, typeof(WELVILIN_SOLVER_PROBLEM_INFO));

            ProblemResult = parsedData.Result;
            // Zero pointers become null packages and null strings, so any of these may be absent
            // on a problem.
            SourcePackage = parsedData.SourcePackageInfo != IntPtr.Zero ? new PackageMetadata(parsedData.SourcePackageInfo) : null;
            TargetPackage = parsedData.TargetPackageInfo != IntPtr.Zero ? new PackageMetadata(parsedData.TargetPackageInfo) : null;
            RelationDependencyName = parsedData.RelationDependencyName != IntPtr.Zero ? Marshal.PtrToStringUni(parsedData.RelationDependencyName) : null;
            RelationDependencyVersion = parsedData.RelationDependencyVersion != IntPtr.Zero ? Marshal.PtrToStringUni(parsedData.RelationDependencyVersion) : null;
            RelationDependencyOperation = parsedData.RelationDependencyOperation != IntPtr.Zero ? Marshal.PtrToStringUni(parsedData.RelationDependencyOperation) : null;
            // The solutions form a contiguous array of structures reached directly, with no
            // further pointer hop.
            Solutions = SolverSolution.MarshallSolverSolutions(parsedData.SolutionInfoArray, (uint)parsedData.SolutionInfoArrayLength);
        }
    }
}
