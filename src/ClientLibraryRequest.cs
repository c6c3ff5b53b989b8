namespace NationalInstruments.PackageManagement.Api
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// This object defines the procedure to perform a provisioning request.
    /// </summary>
    public class ClientLibraryRequest : IDisposable
    {
        #region Private Fields and Methods

        #region NativeMethods

        private struct NativeMethods
        {
            [DllImport("nipkgclient", CharSet=CharSet.Unicode)]
            public static extern WelviLinResult welvilin_OpenRequest(ref uint requestHandle);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_SetRequestOption_bool(uint requestHandle, WelviLinRequestOption requestOption, Boolean value);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_SetRequestOption_i64(uint requestHandle, WelviLinRequestOption requestOption, Int64 value);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_SetRequestOption_u64(uint requestHandle, WelviLinRequestOption requestOption, UInt64 value);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_SetRequestOption_sizet(uint requestHandle, WelviLinRequestOption requestOption, IntPtr value);

            // InStringType
            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_SetRequestOption_wstr(uint requestHandle, WelviLinRequestOption requestOption, IntPtr value);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_SetRequestOption_wstrarray(uint requestHandle, WelviLinRequestOption requestOption, [In]IntPtr[] value, UInt64 count);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_SetRequestOption_obj(uint requestHandle, WelviLinRequestOption requestOption, System.IntPtr value);

            // Delegate
            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_SetRequestOption_func(uint requestHandle, WelviLinRequestOption requestOption, Delegate value);
            
            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_PerformRequest(uint requestHandle, WelviLinRequestType requestType);
            
            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_PerformRequestAsync(uint requestHandle, WelviLinRequestType requestType);
            
            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_WaitUntilRequestCompletes(uint requestHandle);
            
            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_IsRequestCompleted(uint requestHandle);
            
            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_CancelRequest(uint requestHandle);
            
            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_GetRequestCompletedOption_bool(uint requestHandle, WelviLinRequestCompletedOption requestCompletedOption, ref IntPtr value);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_GetRequestCompletedOption_i64(uint requestHandle, WelviLinRequestCompletedOption requestCompletedOption, ref IntPtr value);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_GetRequestCompletedOption_u64(uint requestHandle, WelviLinRequestCompletedOption requestCompletedOption, ref IntPtr value);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_GetRequestCompletedOption_sizet(uint requestHandle, WelviLinRequestCompletedOption requestCompletedOption, ref IntPtr value);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_GetRequestCompletedOption_wstr(uint requestHandle, WelviLinRequestCompletedOption requestCompletedOption, ref IntPtr value);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_GetRequestCompletedOption_obj(uint requestHandle, WelviLinRequestCompletedOption requestCompletedOption, ref IntPtr value);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_GetRequestCompletedOption_func(uint requestHandle, WelviLinRequestCompletedOption requestCompletedOption, ref IntPtr value);
            
            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_GetRequestErrorInfo(uint requestHandle, ref IntPtr errorInfo);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_ResetRequest(uint requestHandle);
            
            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_CloseRequest(uint requestHandle);
        }

        #endregion NativeMethods

        // A collection of GCHandles for all strings that may get used as args.
        // We also keep around a similar array that matches each of these strings when they are 
        // turned into native (UTF-16) strings.
        private GCHandle packageNamesHandle;
        private IntPtr[] packageNamesIntPtr;
        
        private GCHandle packagePathsHandle;
        private IntPtr[] packagePathsIntPtr;
        
        private GCHandle complexInstallPackageNamesHandle;
        private IntPtr[] complexInstallPackageNamesIntPtr;

        private GCHandle complexInstallPackagePathsHandle;
        private IntPtr[] complexInstallPackagePathsIntPtr;
        
        private GCHandle complexRemovePackageNamesHandle;
        private IntPtr[] complexRemovePackageNamesIntPtr;
        
        private GCHandle complexRemovePackagePathsHandle;
        private IntPtr[] complexRemovePackagePathsIntPtr;
        
        private GCHandle complexUpgradePackageNamesHandle;
        private IntPtr[] complexUpgradePackageNamesIntPtr;

        private GCHandle complexUpgradePackagePathsHandle;
        private IntPtr[] complexUpgradePackagePathsIntPtr;
        
        private GCHandle repositoryNamesHandle;
        private IntPtr[] repositoryNamesIntPtr;
        
        private GCHandle sourceDirectoryHandle;
        private IntPtr sourceDirectoryIntPtr;
        private GCHandle destinationDirectoryHandle;
        private IntPtr destinationDirectoryIntPtr;
        private GCHandle fileListPathHandle;
        private IntPtr fileListPathIntPtr;
        private GCHandle packageNameHandle;
        private IntPtr packageNameIntPtr;
        private GCHandle packagePathHandle;
        private IntPtr packagePathIntPtr;
        private GCHandle repositoryUriHandle;
        private IntPtr repositoryUriIntPtr;
        private GCHandle repositoryNameHandle;
        private IntPtr repositoryNameIntPtr;
        private GCHandle repositoryDirectoryHandle;
        private IntPtr repositoryDirectoryIntPtr;
        private GCHandle packagesDirectoryHandle;
        private IntPtr packagesDirectoryIntPtr;
        private GCHandle configurationAttributeNameHandle;
        private IntPtr configurationAttributeNameIntPtr;
        private GCHandle configurationAttributeValueHandle;
        private IntPtr configurationAttributeValueIntPtr;
        private GCHandle userDataHandle;

        /// <summary>
        /// Allocate native strings and pin pointers memory according to the string array, and assign them to reference parameters.
        /// </summary>
        /// <param name="arrHandle">Pointers of GC handles</param>
        /// <param name="arrIntPtr">Pointers of native string</param>
        /// <param name="value">Holds values of which the native string will be the optional multi-byte string of the value</param>
        private void AllocStringArray(ref GCHandle arrHandle, ref IntPtr[] arrIntPtr, string[] value)
        {
            // Free up the old stuff
            this.FreeStringArray(ref arrHandle, ref arrIntPtr);

            // An empty input array gives a zero-length array, which is still pinned and passed
            // with a count of 0; a null input throws here, after the old strings have already been
            // freed.
            arrIntPtr = new IntPtr[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                // Each element becomes its own HGlobal UTF-16 copy, and FreeStringArray later
                // releases it one by one; a null element yields IntPtr.Zero, and FreeHGlobal on
                // zero does nothing.
                arrIntPtr[i] = Marshal.StringToHGlobalUni(value[i]);
            }

            // The IntPtr array is pinned so its element addresses stay fixed while the native
            // library may still read it after this call returns, for example during an
            // asynchronous perform.
            arrHandle = GCHandle.Alloc(arrIntPtr, GCHandleType.Pinned);
        }

        /// <summary>
        /// Free GC handles and free pointers of unmanaged memory.
        /// </summary>
        /// <param name="arrHandle">Pointers of GC handles</param>
        /// <param name="arrIntPtr">Pointers of native string</param>
        private void FreeStringArray(ref GCHandle arrHandle, ref IntPtr[] arrIntPtr)
        {
            // The handle is released before the pointers it pins are freed; it is checked first
            // because a default GCHandle is not allocated and Free would throw.
            if (arrHandle.IsAllocated)
            {
                arrHandle.Free();
            }

            if (arrIntPtr != null)
            {
                for (int i = 0; i < arrIntPtr.Length; i++)
                {
                    Marshal.FreeHGlobal(arrIntPtr[i]);
                }

                // Nulling the array through the ref makes a second call a no-op, so Dispose after
                // a reallocation, or Dispose run twice, does not free the same memory twice.
                arrIntPtr = null;
            }
        }

        /// <summary>
        /// Free the GC handle and the native string of a string option.
        /// </summary>
        /// <param name="strHandle">GC handle of the native string</param>
        /// <param name="strIntPtr">Pointer of the native string</param>
        private void FreeString(ref GCHandle strHandle, ref IntPtr strIntPtr)
        {
            if (strHandle.IsAllocated)
            {
                strHandle.Free();
            }

            // FreeHGlobal on zero does nothing; zeroing the field keeps Dispose from freeing it again.
            Marshal.FreeHGlobal(strIntPtr);
            strIntPtr = IntPtr.Zero;
        }

        #endregion Private Fields and Methods

        #region Public Properties
        /// <summary>
        /// Gets process-unique identifier.
        /// </summary>
        public UInt32 Handle { get; private set; }

        /// <summary>
        /// Gets type of request for this procedure has been performed.
        /// </summary>
        public WelviLinRequestType Type { get; private set; }

        /// <summary>
        /// Gets true if and only if the request has been performed and complete.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                // Don't throw errors
                return NativeMethods.welvilin_IsRequestCompleted(this.Handle) == WelviLinResult.Success;
            }
        }

        /// <summary>
        /// Gets Request flags for this procedure has been performed.
        /// </summary>
        public uint Flags { get; private set; }

        /// <summary>
        /// Gets true if the request flags mark the request as a simulation.
        /// </summary>
        public bool IsSimulation
        {
            get
            {
                // Bit test of the Simulate flag (128) on the value last passed for the Flags option;
                // for example Flags 129 (128 + 1) gives 129 & 128 = 128, which is nonzero, so true,
                // while Flags 127 gives 0 and so false. Flags is only updated through the uint
                // SetOption overload, so flags set any other way are not seen here.
                return (this.Flags & (uint)WelviLinTransactionFlag.Simulate) != 0;
            }
        }

        #endregion Public Properties

        #region Constructors, Destructor and Dispose

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientLibraryRequest"/> class.
        /// </summary>
        public ClientLibraryRequest()
        {
            // The invalid handle marks the request as not yet opened; Open, Reset and Close all
            // test against it.
            Handle = Constants.WelviLinInvalidRequestHandle;
            Type = WelviLinRequestType.NotSet;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ClientLibraryRequest"/> class.
        /// </summary>
        ~ClientLibraryRequest()
        {
            // Runs without closing the native request; only the unmanaged strings and GCHandles
            // are released here.
            this.Dispose(false);
        }

        /// <summary>
        /// Dispose Option.
        /// </summary>
        protected bool _disposed;

        /// <summary>
        /// Dispose resources.
        /// </summary>
        /// <param name="disposing">if set to true, indicates that dispose managed resources</param>
        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag keeps a second Dispose, or the finalizer after an explicit
            // Dispose, from freeing the same handles and native strings again.
            if (!_disposed)
            {
                // Unpin all Memory
                this.FreeStringArray(ref this.packageNamesHandle, ref this.packageNamesIntPtr);
                this.FreeStringArray(ref this.packagePathsHandle, ref this.packagePathsIntPtr);
                this.FreeStringArray(ref this.complexInstallPackageNamesHandle, ref this.complexInstallPackageNamesIntPtr);
                this.FreeStringArray(ref this.complexInstallPackagePathsHandle, ref this.complexInstallPackagePathsIntPtr);
                this.FreeStringArray(ref this.complexRemovePackageNamesHandle, ref this.complexRemovePackageNamesIntPtr);
                this.FreeStringArray(ref this.complexRemovePackagePathsHandle, ref this.complexRemovePackagePathsIntPtr);
                this.FreeStringArray(ref this.complexUpgradePackageNamesHandle, ref this.complexUpgradePackageNamesIntPtr);
                this.FreeStringArray(ref this.complexUpgradePackagePathsHandle, ref this.complexUpgradePackagePathsIntPtr);
                this.FreeStringArray(ref this.repositoryNamesHandle, ref this.repositoryNamesIntPtr);
                if (this.sourceDirectoryHandle.IsAllocated)
                {
                    this.sourceDirectoryHandle.Free();
                }

                if (this.sourceDirectoryIntPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.sourceDirectoryIntPtr);
                }

                if (this.destinationDirectoryHandle.IsAllocated)
                {
                    this.destinationDirectoryHandle.Free();
                }

                if (this.destinationDirectoryIntPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.destinationDirectoryIntPtr);
                }

                if (this.fileListPathHandle.IsAllocated)
                {
                    this.fileListPathHandle.Free();
                }

                if (this.fileListPathIntPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.fileListPathIntPtr);
                }

                if (this.packageNameHandle.IsAllocated)
                {
                    this.packageNameHandle.Free();
                }

                if (this.packageNameIntPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.packageNameIntPtr);
                }

                if (this.packagePathHandle.IsAllocated)
                {
                    this.packagePathHandle.Free();
                }

                if (this.packagePathIntPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.packagePathIntPtr);
                }

                if (this.repositoryUriHandle.IsAllocated)
                {
                    this.repositoryUriHandle.Free();
                }

                if (this.repositoryUriIntPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.repositoryUriIntPtr);
                }

                if (this.repositoryNameHandle.IsAllocated)
                {
                    this.repositoryNameHandle.Free();
                }

                if (this.repositoryNameIntPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.repositoryNameIntPtr);
                }

                if (this.repositoryDirectoryHandle.IsAllocated)
                {
                    this.repositoryDirectoryHandle.Free();
                }

                if (this.repositoryDirectoryIntPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.repositoryDirectoryIntPtr);
                }

                if (this.packagesDirectoryHandle.IsAllocated)
                {
                    this.packagesDirectoryHandle.Free();
                }

                if (this.packagesDirectoryIntPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.packagesDirectoryIntPtr);
                }

                if (this.configurationAttributeNameHandle.IsAllocated)
                {
                    this.configurationAttributeNameHandle.Free();
                }

                if (this.configurationAttributeNameIntPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.configurationAttributeNameIntPtr);
                }

                if (this.configurationAttributeValueHandle.IsAllocated)
                {
                    this.configurationAttributeValueHandle.Free();
                }

                if (this.configurationAttributeValueIntPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.configurationAttributeValueIntPtr);
                }

                if (this.userDataHandle.IsAllocated)
                {
                    this.userDataHandle.Free();
                }

                // Clean up managed objects
                if (disposing)
                {
                    // Clean up managed langauge objects
                    this.Close();
                }
            }
            _disposed = true;
        }

        /// <summary>
        /// Closes the request and cleans up the resources associated with the Handle.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Dispose(true) has already freed everything the finalizer would free, so the
            // finalizer is suppressed.
            GC.SuppressFinalize(this);
        }
        #endregion Constructors, Destructor and Dispose

        /// <summary>
        /// Creates the request and stores a new identifier for it that can be used for setting options on the request, etc.
        /// </summary>
        public void Open()
        {
            // Open is idempotent: once a valid handle is stored, later calls neither reopen nor
            // replace it.
            if (Handle == Constants.WelviLinInvalidRequestHandle)
            {
                WelviLinResult result = WelviLinResult.Success;
                UInt32 handle = Constants.WelviLinInvalidRequestHandle;
                // The native call writes the new handle into a local, and Handle is assigned only
                // on success, so a failed open leaves the instance in the unopened state.
                if ((result = NativeMethods.welvilin_OpenRequest(ref handle)) != WelviLinResult.Success)
                {
                    throw new WelviLinException(result);
                }

                Handle = handle;
            }
        }

        #region SetOption Method
        /// <summary>
        /// Set request opition with bool value
        /// </summary>
        /// <param name="requestOption">Option type</param>
        /// <param name="value">Contains value of that corresponds to this option</param>
        public void SetOption(WelviLinRequestOption requestOption, bool value)
        {
            WelviLinResult result = WelviLinResult.Success;
            if ((result = NativeMethods.welvilin_SetRequestOption_bool(this.Handle, requestOption, value)) != WelviLinResult.Success)
            {
                throw new WelviLinException(result);
            }
        }

        /// <summary>
        /// Set request opition with int value
        /// </summary>
        /// <param name="requestOption">Option type</param>
        /// <param name="value">Contains value of that corresponds to this option</param>
        public void SetOption(WelviLinRequestOption requestOption, int value)
        {
            WelviLinResult result = WelviLinResult.Success;
            // The int is widened to a 64-bit signed value for the native call, so negative values
            // keep their sign.
            if ((result = NativeMethods.welvilin_SetRequestOption_i64(this.Handle, requestOption, value)) != WelviLinResult.Success)
            {
                throw new WelviLinException(result);
            }
        }

        /// <summary>
        /// Set request opition with uint value
        /// </summary>
        /// <param name="requestOption">Option type</param>
        /// <param name="value">Contains value of that corresponds to this option</param>
        public void SetOption(WelviLinRequestOption requestOption, uint value)
        {
            WelviLinResult result = WelviLinResult.Success;
            if ((result = NativeMethods.welvilin_SetRequestOption_u64(this.Handle, requestOption, value)) != WelviLinResult.Success)
            {
                throw new WelviLinException(result);
            }

            // Flags is cached only after the native call succeeds, so a rejected flags value
            // leaves IsSimulation reporting the previous flags.
            if (requestOption == WelviLinRequestOption.Flags)
            {
                Flags = value;
            }
        }

        /// <summary>
        /// Set request opition with WelviLinPluginAction value
        /// </summary>
        /// <param name="requestOption">Option type</param>
        /// <param name="pluginAction">Contains value of that corresponds to this option</param>
        public void SetOption(WelviLinRequestOption requestOption, WelviLinPluginAction pluginAction)
        {
            // The plugin action enum is sent as its uint value through the uint overload, so it
            // follows the same path and error handling.
            SetOption(requestOption, (uint)pluginAction);
        }

        /// <summary>
        /// Set request opition with IntPtr value
        /// </summary>
        /// <param name="requestOption">Option type</param>
        /// <param name="value">Contains value of that corresponds to this option</param>
        public void SetOption(WelviLinRequestOption requestOption, IntPtr value)
        {
            WelviLinResult result = WelviLinResult.Success;
            // IntPtr maps to the native size_t setter, so its width follows the process bitness.
            if ((result = NativeMethods.welvilin_SetRequestOption_sizet(this.Handle, requestOption, value)) != WelviLinResult.Success)
            {
                throw new WelviLinException(result);
            }
        }

        /// <summary>
        /// Set request opition with string value
        /// </summary>
        /// <param name="requestOption">Option type</param>
        /// <param name="value">Contains value of that corresponds to this option</param>
        public void SetOption(WelviLinRequestOption requestOption, string value)
        {
            // Handles for our in params
            WelviLinResult result = WelviLinResult.Success;
            // Each string option keeps its UTF-16 copy in a field so the memory outlives this call
            // and is freed when the option is set again or in Dispose. Options not listed fall
            // through with result still Success, so they are silently ignored.
            switch (requestOption)
            {
                case WelviLinRequestOption.SourceDirectory:
                    // StringToHGlobalUni of a null string returns IntPtr.Zero, so the native side
                    // receives a null pointer for a null value.
                    this.FreeString(ref this.sourceDirectoryHandle, ref this.sourceDirectoryIntPtr);
                    this.sourceDirectoryIntPtr = Marshal.StringToHGlobalUni(value);
                    this.sourceDirectoryHandle = GCHandle.Alloc(this.sourceDirectoryIntPtr, GCHandleType.Pinned);
                    result = NativeMethods.welvilin_SetRequestOption_wstr(this.Handle, requestOption, this.sourceDirectoryIntPtr);
                    break;
                case WelviLinRequestOption.DestinationDirectory:
                    this.FreeString(ref this.destinationDirectoryHandle, ref this.destinationDirectoryIntPtr);
                    this.destinationDirectoryIntPtr = Marshal.StringToHGlobalUni(value);
                    this.destinationDirectoryHandle = GCHandle.Alloc(this.destinationDirectoryIntPtr, GCHandleType.Pinned);
                    result = NativeMethods.welvilin_SetRequestOption_wstr(this.Handle, requestOption, this.destinationDirectoryIntPtr);
                    break;
                case WelviLinRequestOption.FileListPath:
                    this.FreeString(ref this.fileListPathHandle, ref this.fileListPathIntPtr);
                    this.fileListPathIntPtr = Marshal.StringToHGlobalUni(value);
                    this.fileListPathHandle = GCHandle.Alloc(this.fileListPathIntPtr, GCHandleType.Pinned);
                    result = NativeMethods.welvilin_SetRequestOption_wstr(this.Handle, requestOption, this.fileListPathIntPtr);
                    break;
                case WelviLinRequestOption.PackageName:
                    this.FreeString(ref this.packageNameHandle, ref this.packageNameIntPtr);
                    this.packageNameIntPtr = Marshal.StringToHGlobalUni(value);
                    this.packageNameHandle = GCHandle.Alloc(this.packageNameIntPtr, GCHandleType.Pinned);
                    result = NativeMethods.welvilin_SetRequestOption_wstr(this.Handle, requestOption, this.packageNameIntPtr);
                    break;
                case WelviLinRequestOption.PackagePath:
                    this.FreeString(ref this.packagePathHandle, ref this.packagePathIntPtr);
                    this.packagePathIntPtr = Marshal.StringToHGlobalUni(value);
                    this.packagePathHandle = GCHandle.Alloc(this.packagePathIntPtr, GCHandleType.Pinned);
                    result = NativeMethods.welvilin_SetRequestOption_wstr(this.Handle, requestOption, this.packagePathIntPtr);
                    break;
                case WelviLinRequestOption.RepositoryUri:
                    this.FreeString(ref this.repositoryUriHandle, ref this.repositoryUriIntPtr);
                    this.repositoryUriIntPtr = Marshal.StringToHGlobalUni(value);
                    this.repositoryUriHandle = GCHandle.Alloc(this.repositoryUriIntPtr, GCHandleType.Pinned);
                    result = NativeMethods.welvilin_SetRequestOption_wstr(this.Handle, requestOption, this.repositoryUriIntPtr);
                    break;
                case WelviLinRequestOption.RepositoryName:
                    this.FreeString(ref this.repositoryNameHandle, ref this.repositoryNameIntPtr);
                    this.repositoryNameIntPtr = Marshal.StringToHGlobalUni(value);
                    this.repositoryNameHandle = GCHandle.Alloc(this.repositoryNameIntPtr, GCHandleType.Pinned);
                    result = NativeMethods.welvilin_SetRequestOption_wstr(this.Handle, requestOption, this.repositoryNameIntPtr);
                    break;
                case WelviLinRequestOption.RepositoryDirectory:
                    this.FreeString(ref this.repositoryDirectoryHandle, ref this.repositoryDirectoryIntPtr);
                    this.repositoryDirectoryIntPtr = Marshal.StringToHGlobalUni(value);
                    this.repositoryDirectoryHandle = GCHandle.Alloc(this.repositoryDirectoryIntPtr, GCHandleType.Pinned);
                    result = NativeMethods.welvilin_SetRequestOption_wstr(this.Handle, requestOption, this.repositoryDirectoryIntPtr);
                    break;
                case WelviLinRequestOption.PackagesDirectory:
                    this.FreeString(ref this.packagesDirectoryHandle, ref this.packagesDirectoryIntPtr);
                    this.packagesDirectoryIntPtr = Marshal.StringToHGlobalUni(value);
                    this.packagesDirectoryHandle = GCHandle.Alloc(this.packagesDirectoryIntPtr, GCHandleType.Pinned);
                    result = NativeMethods.welvilin_SetRequestOption_wstr(this.Handle, requestOption, this.packagesDirectoryIntPtr);
                    break;
                case WelviLinRequestOption.ConfigurationAttributeName:
                    this.FreeString(ref this.configurationAttributeNameHandle, ref this.configurationAttributeNameIntPtr);
                    this.configurationAttributeNameIntPtr = Marshal.StringToHGlobalUni(value);
                    this.configurationAttributeNameHandle = GCHandle.Alloc(this.configurationAttributeNameIntPtr, GCHandleType.Pinned);
                    result = NativeMethods.welvilin_SetRequestOption_wstr(this.Handle, requestOption, this.configurationAttributeNameIntPtr);
                    break;
                case WelviLinRequestOption.ConfigurationAttributeValue:
                    this.FreeString(ref this.configurationAttributeValueHandle, ref this.configurationAttributeValueIntPtr);
                    this.configurationAttributeValueIntPtr = Marshal.StringToHGlobalUni(value);
                    this.configurationAttributeValueHandle = GCHandle.Alloc(this.configurationAttributeValueIntPtr, GCHandleType.Pinned);
                    result = NativeMethods.welvilin_SetRequestOption_wstr(this.Handle, requestOption, this.configurationAttributeValueIntPtr);
                    break;
                default:
                    break;
            }

            if (result != WelviLinResult.Success)
            {
                throw new WelviLinException(result);
            }
        }

        /// <summary>
        /// Set request opition with string array value
        /// </summary>
        /// <param name="requestOption">Option type</param>
        /// <param name="value">Contains value of that corresponds to this option</param>
        public void SetOption(WelviLinRequestOption requestOption, string[] value)
        {
            WelviLinResult result = WelviLinResult.Success;
            // Only the listed array options are accepted; any other option does nothing and
            // returns without error.
            switch (requestOption)
            {
                case WelviLinRequestOption.PackageNamesArray:
                    this.AllocStringArray(ref this.packageNamesHandle, ref this.packageNamesIntPtr, value);
                    // The element count comes from the managed array, so it always matches the
                    // number of pointers that were allocated.
                    result = NativeMethods.welvilin_SetRequestOption_wstrarray(this.Handle, requestOption, this.packageNamesIntPtr, (UInt32)value.Length);
                    break;
                case WelviLinRequestOption.PackagePathsArray:
                    this.AllocStringArray(ref this.packagePathsHandle, ref this.packagePathsIntPtr, value);
                    result = NativeMethods.welvilin_SetRequestOption_wstrarray(this.Handle, requestOption, this.packagePathsIntPtr, (UInt32)value.Length);
                    break;
                case WelviLinRequestOption.RepositoryNamesArray:
                    this.AllocStringArray(ref this.repositoryNamesHandle, ref this.repositoryNamesIntPtr, value);
                    result = NativeMethods.welvilin_SetRequestOption_wstrarray(this.Handle, requestOption, this.repositoryNamesIntPtr, (UInt32)value.Length);
                    break;
                case WelviLinRequestOption.ComplexInstallPackageNamesArray:
                    this.AllocStringArray(ref this.complexInstallPackageNamesHandle, ref this.complexInstallPackageNamesIntPtr, value);
                    result = NativeMethods.welvilin_SetRequestOption_wstrarray(this.Handle, requestOption, this.complexInstallPackageNamesIntPtr, (UInt32)value.Length);
                    break;
                case WelviLinRequestOption.ComplexInstallPackagePathsArray:
                    this.AllocStringArray(ref this.complexInstallPackagePathsHandle, ref this.complexInstallPackagePathsIntPtr, value);
                    result = NativeMethods.welvilin_SetRequestOption_wstrarray(this.Handle, requestOption, this.complexInstallPackagePathsIntPtr, (UInt32)value.Length);
                    break;
                case WelviLinRequestOption.ComplexRemovePackageNamesArray:
                    this.AllocStringArray(ref this.complexRemovePackageNamesHandle, ref this.complexRemovePackageNamesIntPtr, value);
                    result = NativeMethods.welvilin_SetRequestOption_wstrarray(this.Handle, requestOption, this.complexRemovePackageNamesIntPtr, (UInt32)value.Length);
                    break;
                case WelviLinRequestOption.ComplexRemovePackagePathsArray:
                    this.AllocStringArray(ref this.complexRemovePackagePathsHandle, ref this.complexRemovePackagePathsIntPtr, value);
                    result = NativeMethods.welvilin_SetRequestOption_wstrarray(this.Handle, requestOption, this.complexRemovePackagePathsIntPtr, (UInt32)value.Length);
                    break;
                case WelviLinRequestOption.ComplexUpgradePackageNamesArray:
                    this.AllocStringArray(ref this.complexUpgradePackageNamesHandle, ref this.complexUpgradePackageNamesIntPtr, value);
                    result = NativeMethods.welvilin_SetRequestOption_wstrarray(this.Handle, requestOption, this.complexUpgradePackageNamesIntPtr, (UInt32)value.Length);
                    break;
                case WelviLinRequestOption.ComplexUpgradePackagePathsArray:
                    this.AllocStringArray(ref this.complexUpgradePackagePathsHandle, ref this.complexUpgradePackagePathsIntPtr, value);
                    result = NativeMethods.welvilin_SetRequestOption_wstrarray(this.Handle, requestOption, this.complexUpgradePackagePathsIntPtr, (UInt32)value.Length);
                    break;
                default:
                    break;
            }

            if (result != WelviLinResult.Success)
            {
                throw new WelviLinException(result);
            }
        }

        /// <summary>
        /// Set request opition with object value
        /// </summary>
        /// <param name="requestOption">Option type</param>
        /// <param name="obj">Contains value of that corresponds to this option</param>
        public void SetOption(WelviLinRequestOption requestOption, object obj)
        {
            WelviLinResult result = WelviLinResult.Success;
            if (requestOption == WelviLinRequestOption.UserData)
            {
                // A normal, unpinned handle keeps the object alive while native code holds only
                // the handle's IntPtr; it is released when the option is set again or in Dispose.
                // Options other than UserData are ignored and report success.
                if (this.userDataHandle.IsAllocated)
                {
                    this.userDataHandle.Free();
                }

                this.userDataHandle = GCHandle.Alloc(obj);
                // The value passed is the GCHandle converted to IntPtr, not the object's address,
                // so any callback that receives it must turn it back with GCHandle.FromIntPtr.
                result = NativeMethods.welvilin_SetRequestOption_obj(this.Handle, requestOption, (IntPtr)this.userDataHandle);
            }

            if (result != WelviLinResult.Success)
            {
                throw new WelviLinException(result);
            }
        }

        /// <summary>
        /// Set request opition with Delegate
        /// </summary>
        /// <param name="requestOption">Option type</param>
        /// <param name="value">Contains value of that corresponds to this option</param>
        public void SetOption(WelviLinRequestOption requestOption, Delegate value)
        {
            WelviLinResult result = WelviLinResult.Success;
            // The delegate is marshalled to a native function pointer only for this call; nothing
            // here keeps a reference to it, so the caller has to keep the delegate alive for as
            // long as the native side may invoke it.
            if ((result = NativeMethods.welvilin_SetRequestOption_func(this.Handle, requestOption, value)) != WelviLinResult.Success)
            {
                throw new WelviLinException(result);
            }
        }
        #endregion SetOption Method

        #region GetCompletedOption Method

        /// <summary>
        /// Get a completed request opition with string value
        /// </summary>
        /// <param name="requestCompletedOption">Completed opeion type</param>
        /// <param name="result">Get request's execute result value</param>
        public void GetCompletedOption(WelviLinRequestCompletedOption requestCompletedOption, out string result)
        {
            // The out value is set before the native call so it is defined even if the call
            // throws.
            result = string.Empty;
            WelviLinResult returnResult = WelviLinResult.Success;
            IntPtr nativeValue = IntPtr.Zero;
            if ((returnResult = NativeMethods.welvilin_GetRequestCompletedOption_wstr(this.Handle, requestCompletedOption, ref nativeValue)) != WelviLinResult.Success)
            {
                throw new WelviLinException(returnResult);
            }

            // A null pointer from the native side becomes an empty string, so callers never
            // receive null from this overload.
            if (nativeValue != IntPtr.Zero)
            {
                // The string is copied into managed memory right away; this code never frees the
                // native buffer, so its lifetime stays with the native library.
                result = Marshal.PtrToStringUni(nativeValue);
            }
            else
            {
                result = string.Empty;
            }
        }

        /// <summary>
        /// Get a completed request opition with long value using IntPtr type
        /// </summary>
        /// <param name="requestCompletedOption">Completed opeion type</param>
        /// <param name="result">Get request's execute result value</param>
        public void GetCompletedOption(WelviLinRequestCompletedOption requestCompletedOption, out Int64 result)
        {
            result = 0;
            WelviLinResult returnResult = WelviLinResult.Success;
            IntPtr nativeValue = IntPtr.Zero;
            // The 64-bit result is read through the size_t getter, so on a 32-bit process the
            // value is limited to the width of IntPtr.
            if ((returnResult = NativeMethods.welvilin_GetRequestCompletedOption_sizet(this.Handle, requestCompletedOption, ref nativeValue)) != WelviLinResult.Success)
            {
                throw new WelviLinException(returnResult);
            }

            // Zero and a null pointer are the same value, so both branches give 0 for a zero
            // result.
            if (nativeValue != IntPtr.Zero)
            {
                result = (Int64)nativeValue;
            }
            else
            {
                result = 0;
            }
        }

        /// <summary>
        /// Get a completed request opition with value
        /// </summary>
        /// <param name="requestCompletedOption">Completed opeion type</param>
        /// <param name="result">Get request's execute result value</param>
        public void GetCompletedOption(WelviLinRequestCompletedOption requestCompletedOption, out bool result)
        {
            WelviLinResult returnResult = WelviLinResult.Success;
            IntPtr nativeValue = IntPtr.Zero;
            if ((returnResult = NativeMethods.welvilin_GetRequestCompletedOption_bool(this.Handle, requestCompletedOption, ref nativeValue)) != WelviLinResult.Success)
            {
                throw new WelviLinException(returnResult);
            }

            // Any nonzero word counts as true, not only 1.
            if ((Int64)nativeValue != 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }

        /// <summary>
        /// Get a completed request opition with SolverProblemType
        /// </summary>
        /// <param name="requestCompletedOption">Completed opeion type</param>
        /// <param name="length">Length of the Vector</param>
        /// <param name="result">Get request's execute result value</param>
        public void GetCompletedOption(WelviLinRequestCompletedOption requestCompletedOption, Int64 length, out List<SolverProblem> result)
        {
            result = null;
            WelviLinResult returnResult = WelviLinResult.Success;
            IntPtr nativeValue = IntPtr.Zero;
            if ((returnResult = NativeMethods.welvilin_GetRequestCompletedOption_obj(this.Handle, requestCompletedOption, ref nativeValue)) != WelviLinResult.Success)
            {
                throw new WelviLinException(returnResult);
            }

            // A null pointer yields an empty list rather than null, so callers can enumerate the
            // result without checking; the length is passed straight through and must match what
            // the native side reports.
            if (nativeValue != IntPtr.Zero)
            {
                result = SolverProblem.MarshallSolverProblems(nativeValue, length);
            }
            else
            {
                result = new List<SolverProblem>();
            }
        }

        /// <summary>
        /// Get a completed request opition with PackageMetadata
        /// </summary>
        /// <param name="requestCompletedOption">Completed opeion type</param>
        /// <param name="length">Length of the Vector</param>
        /// <param name="result">Get request's execute result value</param>
        public void GetCompletedOption(WelviLinRequestCompletedOption requestCompletedOption, Int64 length, out List<PackageMetadata> result)
        {
            result = null;
            WelviLinResult returnResult = WelviLinResult.Success;
            IntPtr nativeValue = IntPtr.Zero;
            if ((returnResult = NativeMethods.welvilin_GetRequestCompletedOption_obj(this.Handle, requestCompletedOption, ref nativeValue)) != WelviLinResult.Success)
            {
                throw new WelviLinException(returnResult);
            }

            // As with solver problems, a null pointer gives an empty list and length tells the
            // marshaller how many entries to read.
            if (nativeValue != IntPtr.Zero)
            {
                result = PackageMetadata.MarshallPackageMetadata(nativeValue, length);
            }
            else
            {
                result = new List<PackageMetadata>();
            }
        }
        #endregion GetCompletedOption Method

        #region Other Methods
        /// <summary>
        /// Attempts to retrieve extended information for why the request failed if extended information is available.
        /// </summary>
        /// <returns>Result of failed reason</returns>
        public WelviLinException GetErrorInfo()
        {
            WelviLinResult result = WelviLinResult.Success;
            IntPtr errorInfo = IntPtr.Zero;
            // This throws only when the query for error details itself fails; a failed request is
            // reported through the returned exception object.
            if ((result = NativeMethods.welvilin_GetRequestErrorInfo(this.Handle, ref errorInfo)) != WelviLinResult.Success)
            {
                throw new WelviLinException(result);
            }

            // Marshal the WelviLinException from a pointer to a class
            if (errorInfo != IntPtr.Zero)
            {
                return WelviLinException.MarshalData(errorInfo);
            }

            // With no extended information available, a Success exception is returned instead of
            // null, so callers must check its result rather than test for null.
            return new WelviLinException(WelviLinResult.Success);
        }

        /// <summary>
        /// Performs the request synchronously.
        /// The framework performs the request and does not return control flow to the caller until the request is completed
        /// </summary>
        /// <param name="requestType">A request type that represents what actions to occur.</param>
        public void Perform(WelviLinRequestType requestType)
        {
            // Type is recorded before performing, so it reflects the attempted request even when
            // the native call fails and this method throws.
            Type = requestType;
            WelviLinResult result;
            if ((result = NativeMethods.welvilin_PerformRequest(this.Handle, requestType)) != WelviLinResult.Success)
            {
                throw new WelviLinException(result);
            }
        }

        /// <summary>
        /// Performs the request asynchronously.
        /// </summary>
        /// <param name="requestType">A request type that represents what actions to occur.</param>
        /// <remarks>
        /// Step 1. Framework starts the request on another thread
        /// Step 2. Framework returns success (at init time!)
        /// Step 3. If you want you can use various functions to check
        ///         the state of the request, e.g. IsCompleted etc.
        /// </remarks>
        public void PerformAsync(WelviLinRequestType requestType)
        {
            // A Success result here only means the request was started; completion and its outcome
            // must be checked later with IsCompleted, WaitUntilRequestCompletes or GetErrorInfo.
            Type = requestType;
            WelviLinResult result;
            if ((result = NativeMethods.welvilin_PerformRequestAsync(this.Handle, requestType)) != WelviLinResult.Success)
            {
                throw new WelviLinException(result);
            }
        }

        /// <summary>
        /// Blocking until request is done
        ///  Wait until the request has been completed
        /// </summary>
        /// <returns>WelviLinResult returned by the native library for the wait</returns>
        public WelviLinResult WaitUntilRequestCompletes()
        {
            // The native result is returned instead of thrown, so callers decide how to treat a
            // failed wait.
            return NativeMethods.welvilin_WaitUntilRequestCompletes(this.Handle);
        }

        /// <summary>
        /// Attempts to cancel the request
        /// </summary>
        public void Cancel()
        {
            // The native result is ignored, so cancelling a request that has already finished or
            // was never started does not throw.
            NativeMethods.welvilin_CancelRequest(this.Handle);
        }

        /// <summary>
        /// Reset the completed request to make it available for reuse
        /// </summary>
        public void Reset()
        {
            // Reset is skipped on an unopened request; pinned strings and user data are not
            // released here and stay alive until Dispose.
            if (Handle != Constants.WelviLinInvalidRequestHandle)
            {
                NativeMethods.welvilin_ResetRequest(this.Handle);
            }
        }

        /// <summary>
        /// closes the request and cleans up the resources associated with the Handle.
        /// </summary>
        public void Close()
        {
            if (Handle != Constants.WelviLinInvalidRequestHandle)
            {
                // The handle is reset to invalid after closing so a repeated Close or a later
                // Dispose does not close it twice; Open can then create a new request.
                NativeMethods.welvilin_CloseRequest(this.Handle);
                Handle = Constants.WelviLinInvalidRequestHandle;
            }
        }
        #endregion Other Methods
    }
}
