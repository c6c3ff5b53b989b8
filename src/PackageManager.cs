using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NationalInstruments.PackageManagement.Api
{
    public class PackageManager : IDisposable
    {
        #region Private Variables

        private static volatile PackageManager _packageManagementInstance;
        private static readonly object _instanceSyncObject = new object();
        /// <summary>
        /// The four callback delegates are kept in fields for the whole life of the instance
        /// because native code holds only raw function pointers to them. If a delegate were created
        /// per call, the garbage collector could collect it while a request is still running, and
        /// the native library would then call into freed memory.
        /// </summary>
        private welvilin_oncallback_data_t _onCallbackData;
        private welvilin_oncallback_progress_t _onCallbackProgress;
        private welvilin_oncallback_warning_w_t _onCallbackWarning;
        private welvilin_oncallback_completed_t _onCallbackCompleted;

        protected bool _disposed = false;
        protected bool _isInitialized = false;
        /// <summary>
        /// Maps each native request handle to its managed request. An entry exists from
        /// PerformAsync until the completed callback, or until Dispose clears the map. Callbacks
        /// use it to find the request object for their events. Access it only under
        /// _openRequestsSyncObject.
        /// </summary>
        private SortedDictionary<uint, ClientLibraryRequest> _openRequests = new SortedDictionary<uint, ClientLibraryRequest>();
        private readonly object _openRequestsSyncObject = new object();

        #endregion

        #region Constructing/Destructing

        private PackageManager()
        {
            // Each method is turned into a delegate once, here, and every request is given these
            // same delegate objects. All requests therefore share one set of callbacks, and the
            // callbacks tell requests apart by their handle.
            _onCallbackData = WelviLinClient_OnCallbackData;
            _onCallbackProgress = WelviLinClient_OnCallbackProgress;
            _onCallbackCompleted = WelviLinClient_OnCallbackCompleted;
            _onCallbackWarning = WelviLinClient_OnCallbackWarning;
        }

        ~PackageManager()
        {
            // Runs only if Dispose was never called, and it does not end the native session.
            Dispose(false);
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Fires when a single configuration key is received. This occurs once per key when a configuration is received.
        /// </summary>
        public event EventHandler<ConfigurationKeyAvailableEventArgs> ConfigurationKeyAvailable;

        /// <summary>
        /// Fires when a single repository configuration is received. This occurs once per repository when a list of configured repositories is received.
        /// </summary>
        public event EventHandler<RepositoryConfigurationAvailableEventArgs> RepositoryConfigurationAvailable;

        /// <summary>
        /// Fires when a single package transaction info is received. This occurs once for each package represented
        /// in the simulation response to a transaction or for each package in the response to GetUpgradablePackages.
        /// </summary>
        public event EventHandler<PackageTransactionInfoAvailableEventArgs> PackageTransactionInfoAvailable;

        /// <summary>
        /// Fires when a request returns a list of EULAs that need to be displayed to the user.
        /// </summary>
        public event EventHandler<EulaDisplayInfoAvailableEventArgs> EulaDisplayInfoAvailable;

        /// <summary>
        /// Fires when a single package field data is received. This occurs once for each package field found
        /// in the response to ListFields.
        /// </summary>
        public event EventHandler<PackageMetadataEventArgs> PackageFieldsAvailable;

        /// <summary>
        /// Fires when a single package meta data is received. This occurs once for each available package known to the
        /// library in the system when requested via GetAvailablePackages.
        /// </summary>
        public event EventHandler<PackageMetadataEventArgs> PackageMetadataAvailable;

        /// <summary>
        /// Fires when a single installed package metadata is received. This occurs once for each installed package in
        /// response to GetInstalledPackages.
        /// </summary>
        public event EventHandler<PackageMetadataEventArgs> InstalledPackageMetadataAvailable;

        /// <summary>
        /// Fires when there is progress in regards to the request.
        /// </summary>
        public event EventHandler<WelviLinProgressEventArgs> RequestMadeProgress;

        /// <summary>
        /// Fires when the request is completed.
        /// </summary>
        public event EventHandler<WelviLinEventArgs> RequestCompleted;

        /// <summary>
        /// Raised from the warning callback once for each proxy that needs credentials. Set Handled
        /// to true to let the request continue; otherwise the request fails.
        /// </summary>
        public event EventHandler<WelviLinProxyAuthenticationRequiredEventArgs> ProxyAuthenticationRequired;

        #endregion

        #region Public Properties

        public static PackageManager Instance
        {
            get
            {
                // Created on first access, under a lock so that threads arriving together share one
                // instance. The constructor is private, so this getter is the only way to obtain an
                // instance.
                lock (_instanceSyncObject)
                {
                    if (_packageManagementInstance == null)
                    {
                        _packageManagementInstance = new PackageManager();
                    }

                    return _packageManagementInstance;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Clears the shared instance so that the next access to Instance creates a new one.
        /// </summary>
        public static void ResetInstance()
        {
            // Only drops the reference. The old instance is not disposed here, and requests it
            // already started still call back into it.
            _packageManagementInstance = null;
        }

        /// <summary>
        /// Performs the initial initialization of the nipkgclient.dll library. This must be called before any
        /// other functions to initialize the library for use.
        /// </summary>
        /// <param name="configurationFilePath">
        /// The path to the user configuration file.
        /// </param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_USER_CONFIGURATION_FILE_NOT_FOUND - The user configuration file could not be found/opened
        /// WELVILIN_ERROR_UNABLE_TO_INITIALIZE_SSL - Unable to initialize SSL for secure repositories, this is not a fatal error when calling initialize.
        /// </returns>
        public WelviLinResult InitializeSession(string configurationFilePath = null)
        {
            var result = NativeMethods.welvilin_InitializeW(configurationFilePath);
            // Only Success marks the session as initialized. This flag decides whether Dispose
            // calls FinalizeSession.
            _isInitialized = (result == WelviLinResult.Success);
            return result;
        }

        /// <summary>
        /// This reverses the operation of InitializeSession.  This cleans up the resources used by
        /// WELVILIN and ensures proper clean up of the application.
        /// </summary>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_FAILURE_OCCURRED_FINALIZING - A failure occurred during finalizing.
        /// </returns>
        public WelviLinResult FinalizeSession()
        {
            var result = NativeMethods.welvilin_Finalize();
            // Cleared whatever the native result is, so Dispose never retries a finalize that
            // failed.
            _isInitialized = false;
            return result;
        }

        /// <summary>
        /// Initiates the process of listing the fields in a package.
        /// </summary>
        /// <param name="packagePath">The path to the package.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// WELVILIN_ERROR_UNKNOWN_PACKAGE_PATH - The given path does not exist in the filesystem
        /// </returns>
        public WelviLinResult ListFields(string packagePath, object context, out ClientLibraryRequest request)
        {
            // Every starting method follows the same steps: open, set the options and the shared
            // callbacks, then perform and register under the lock. On WelviLinException the request
            // is closed and returned as null. A non-null request therefore means it was started
            // and is tracked until its completion callback.
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.PackagePath, packagePath);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    // Each field found arrives as one PackageFieldsAvailable event, followed by
                    // RequestCompleted.
                    request.PerformAsync(WelviLinRequestType.PackageListFields);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Initiates the process of listing the available packages.
        /// </summary>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// WELVILIN_ERROR_UNKNOWN_PACKAGE_PATH - The given path does not exist in the filesystem
        /// </returns>
        public WelviLinResult GetAvailablePackages(object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    // Each available package arrives as one PackageMetadataAvailable event.
                    request.PerformAsync(WelviLinRequestType.PoolListAvailablePackages);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Initiates the process of listing the installed packages.
        /// </summary>
        /// <param name="flags">The flags used to alter the behaviour of this function.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// WELVILIN_ERROR_UNKNOWN_PACKAGE_PATH - The given path does not exist in the filesystem
        /// </returns>
        public WelviLinResult GetInstalledPackages(uint flags, object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.Flags, flags);
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    // Installed packages are raised through InstalledPackageMetadataAvailable, not
                    // PackageMetadataAvailable.
                    request.PerformAsync(WelviLinRequestType.PoolListInstalledPackages);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Initiates the process of listing the upgradeable packages.
        /// </summary>
        /// <param name="flags">The flags used to alter the behaviour of this function.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// WELVILIN_ERROR_UNKNOWN_PACKAGE_PATH - The given path does not exist in the filesystem
        /// </returns>
        public WelviLinResult GetUpgradablePackages(uint flags, object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.Flags, flags);
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    request.PerformAsync(WelviLinRequestType.PoolListUpgradable);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Initiates the process of listing the upgradeable packages for the given repositories.
        /// </summary>
        /// <param name="flags">The flags used to alter the behaviour of this function.</param>
        /// <param name="repositoryNames">
        /// The names of the repositories to find upgrades for.
        /// </param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// WELVILIN_ERROR_UNKNOWN_PACKAGE_PATH - The given path does not exist in the filesystem
        /// </returns>
        public WelviLinResult GetUpgradablePackages(uint flags, string[] repositoryNames, object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.Flags, flags);
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);
                // This overload differs from the one without names only by passing
                // RepositoryNamesArray. The request type is the same.
                request.SetOption(WelviLinRequestOption.RepositoryNamesArray, repositoryNames);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    request.PerformAsync(WelviLinRequestType.PoolListUpgradable);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Reads the NI Package Manager configuration document and returns a list of attribute/value pairs.
        /// </summary>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// WELVILIN_ERROR_UNKNOWN_PACKAGE_PATH - The given path does not exist in the filesystem
        /// </returns>
        public WelviLinResult GetConfigurations(object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    // Each configuration key arrives as one ConfigurationKeyAvailable event.
                    request.PerformAsync(WelviLinRequestType.ConfigurationGet);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Sets the value of a named attribute that affects how NI Package Manager operates. Use the
        /// GetConfigurations function to discover the potentially available configuration
        /// settings.
        /// </summary>
        /// <param name="attributeKey">The attribute key to change for NI Package Manager.</param>
        /// <param name="newValue">The new value for which to set the given attribute.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// WELVILIN_ERROR_UNKNOWN_PACKAGE_PATH - The given path does not exist in the filesystem
        /// </returns>
        public WelviLinResult SetConfiguration(string attributeKey, string newValue, object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.ConfigurationAttributeName, attributeKey);
                request.SetOption(WelviLinRequestOption.ConfigurationAttributeValue, newValue);
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    // Setting a value raises no per-item events; only RequestCompleted reports the
                    // outcome.
                    request.PerformAsync(WelviLinRequestType.ConfigurationSet);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// This function adds a repository to the NI package manager configuration.
        /// </summary>
        /// <param name="uri">The uri to the new repository.</param>
        /// <param name="repoName">The name to refer to the new repository by.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// WELVILIN_ERROR_UNKNOWN_PACKAGE_PATH - The given path does not exist in the filesystem
        /// </returns>
        public WelviLinResult AddRepositoryConfiguration(string uri, string repoName, object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.RepositoryUri, uri);
                request.SetOption(WelviLinRequestOption.RepositoryName, repoName);
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    // Adding a repository raises no per-item events; only RequestCompleted reports
                    // the outcome.
                    request.PerformAsync(WelviLinRequestType.ConfigurationRepositoryAdd);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Modify the attribute of a specific repository configured within NI Package Manager.
        /// </summary>
        /// <param name="repositoryName">The name of the repository to edit, not the uri of the repository.</param>
        /// <param name="attribute">The name of the attribute you wish to edit.</param>
        /// <param name="value">The new value that will be assigned to the attribute.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// WELVILIN_ERROR_UNKNOWN_PACKAGE_PATH - The given path does not exist in the filesystem
        /// </returns>
        public WelviLinResult EditRepositoryConfiguration(string repositoryName, string attribute, string value, object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.RepositoryName, repositoryName);
                request.SetOption(WelviLinRequestOption.ConfigurationAttributeName, attribute);
                request.SetOption(WelviLinRequestOption.ConfigurationAttributeValue, value);
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    // Editing a repository raises no per-item events; only RequestCompleted
                    // reports the outcome.
                    request.PerformAsync(WelviLinRequestType.ConfigurationRepositoryEdit);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Remove a specific repository from NI Package Manager.
        /// </summary>
        /// <param name="repoName">The name of the repository to be removed.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// WELVILIN_ERROR_UNKNOWN_PACKAGE_PATH - The given path does not exist in the filesystem
        /// </returns>
        public WelviLinResult RemoveRepositoryConfiguration(string repoName, object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.RepositoryName, repoName);
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    // Removing a repository raises no per-item events; only RequestCompleted
                    // reports the outcome.
                    request.PerformAsync(WelviLinRequestType.ConfigurationRepositoryRemove);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Initiates the process of listing configured repositories in NI Package Manager.
        /// </summary>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// WELVILIN_ERROR_UNKNOWN_PACKAGE_PATH - The given path does not exist in the filesystem
        /// </returns>
        public WelviLinResult GetRepositoryConfigurations(object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    // Each configured repository arrives as one RepositoryConfigurationAvailable
                    // event.
                    request.PerformAsync(WelviLinRequestType.ConfigurationRepositoryList);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Update the configured repositories from NI Package Manager.
        /// </summary>
        /// <param name="repository">The RepositoryConfiguration which can be retrieved by calling GetRepositoryConfigurations on the PackageManager.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// WELVILIN_ERROR_UNKNOWN_PACKAGE_PATH - The given path does not exist in the filesystem
        /// </returns>
        public WelviLinResult UpdateRepository(RepositoryConfiguration repository, object context, out ClientLibraryRequest request)
        {
            // Only Name is used. A null repository throws NullReferenceException before any
            // request is created.
            return UpdateRepository(repository.Name, context, out request);
        }

        /// <summary>
        /// Update the configured repositories from NI Package Manager.
        /// </summary>
        /// <param name="repositoryName">The name of the repository to update.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// WELVILIN_ERROR_UNKNOWN_PACKAGE_PATH - The given path does not exist in the filesystem
        /// </returns>
        public WelviLinResult UpdateRepository(string repositoryName, object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.RepositoryName, repositoryName);
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    // A repository update raises no per-item events; only RequestCompleted reports
                    // the outcome.
                    request.PerformAsync(WelviLinRequestType.RepositoryUpdate);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Initiates the simulation of the provided package transaction. The simulation functions operate like their
        /// install, upgrade, or remove counterparts except that the simulation functions only make decisions on what would
        /// occur if a given transaction was carried out. They do not download packages from feeds, do not write to the disk,
        /// do not log into a feed server, or in any way affect the computer's hard drive or storage. The context passed into
        /// this function is passed to the completion event. The simulation will return discovered packages by firing the
        /// PackageTransactionInfoAvailable event.
        /// </summary>
        /// <param name="solverTransaction">The transaction we wish to simulate.</param>
        /// <param name="packageNames">Array of package names the simulation will use to search for packages.</param>
        /// <param name="flags">Flags to alter the execution behaviour of the simulation.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// </returns>
        public WelviLinResult SimulateTransactionInPackages(WelviLinSolverTransaction solverTransaction, string[] packageNames, uint flags, object context, out ClientLibraryRequest request)
        {
            // Identical to ExecuteTransactionInPackages except that the Simulate flag (bit 128) is
            // forced on in the flags, whatever the caller passed. For example, flags 0x05 become
            // 0x85, and flags that already include it are unchanged.
            return ExecuteTransactionInPackages(solverTransaction, packageNames, flags | (uint)WelviLinTransactionFlag.Simulate, context, out request);
        }

        /// <summary>
        /// Initiates the transaction of the provided specified package transaction. This can be a Install, Upgrade or Remove.
        /// </summary>
        /// <param name="packageNames">Array of package names the transaction will use to search for packages</param>
        /// <param name="solverTransaction">The type of transaction to perform</param>
        /// <param name="flags">Flags to alter the execution behaviour of the install.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// </returns>
        public WelviLinResult ExecuteTransactionInPackages(WelviLinSolverTransaction solverTransaction, string[] packageNames, uint flags, object context, out ClientLibraryRequest request)
        {
            var requestType = WelviLinRequestType.NotSet;

            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.PackageNamesArray, packageNames);
                request.SetOption(WelviLinRequestOption.Flags, flags);
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                // The transaction type is checked only after the options are set, so an option
                // failure is reported before a bad transaction value. An unknown value returns
                // InternalBadArgument with request set to null, and nothing is performed.
                switch (solverTransaction)
                {
                    case WelviLinSolverTransaction.Install:
                        requestType = WelviLinRequestType.PackageInstall;
                        break;
                    case WelviLinSolverTransaction.Upgrade:
                        requestType = WelviLinRequestType.PackageUpgrade;
                        break;
                    case WelviLinSolverTransaction.Remove:
                        requestType = WelviLinRequestType.PackageRemove;
                        break;
                    default:
                        request.Close();
                        request = null;
                        return WelviLinResult.InternalBadArgument;
                }

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    request.PerformAsync(requestType);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Initiates the execution of a complex transaction within a simulation or an execution but not both. This function should be
        /// called when more than one package type is involved in a transaction.
        /// </summary>
        /// <param name="installPackageNames">The packages we wish to install.</param>
        /// <param name="removePackageNames">The packages we wish to remove.</param>
        /// <param name="upgradePackageNames">The packages we wish to upgrade.</param>
        /// <param name="flags">Flags to alter the execution behaviour of the transaction.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// </returns>
        public WelviLinResult ExecuteComplexTransaction(string[] installPackageNames, string[] removePackageNames, string[] upgradePackageNames, uint flags, object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.ComplexInstallPackageNamesArray, installPackageNames);
                request.SetOption(WelviLinRequestOption.ComplexRemovePackageNamesArray, removePackageNames);
                request.SetOption(WelviLinRequestOption.ComplexUpgradePackageNamesArray, upgradePackageNames);
                request.SetOption(WelviLinRequestOption.Flags, flags);
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    // Per-package results of this request are raised as
                    // PackageTransactionInfoAvailable only when the request is a simulation.
                    request.PerformAsync(WelviLinRequestType.ComplexSolverTransaction);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Initiates the process of listing the displayable EULA's that would be shown during a complex transaction.
        /// </summary>
        /// <param name="installPackageNames">The packages we wish to inspect for EULA's.</param>
        /// <param name="removePackageNames">The packages we wish to inspect for EULA's.</param>
        /// <param name="upgradePackageNames">The packages we wish to inspect for EULA's.</param>
        /// <param name="flags">Flags to alter the execution behaviour of the transaction.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// </returns>
        public WelviLinResult ListDisplayableEulas(string[] installPackageNames, string[] removePackageNames, string[] upgradePackageNames, uint flags, object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.ComplexInstallPackageNamesArray, installPackageNames);
                request.SetOption(WelviLinRequestOption.ComplexRemovePackageNamesArray, removePackageNames);
                request.SetOption(WelviLinRequestOption.ComplexUpgradePackageNamesArray, upgradePackageNames);
                request.SetOption(WelviLinRequestOption.Flags, flags);
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    // Results arrive as EulaDisplayInfoAvailable events, followed by
                    // RequestCompleted.
                    request.PerformAsync(WelviLinRequestType.ListDisplayableEulas);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Invoke an action within NI Package Manager.
        /// </summary>
        /// <param name="pluginAction">The action you wish to invoke.</param>
        /// <param name="packageName">The package name you wish to have the action applied to.</param>
        /// <param name="flags">Flags to alter the execution behaviour of the transaction.</param>
        /// <param name="context">The object that is passed to the completion event handler.</param>
        /// <param name="request">The returned client library request object.</param>
        /// <returns>
        /// WELVILIN_RESULT_SUCCESS - Success
        /// WELVILIN_ERROR_OUT_OF_MEMORY - A memory allocation failed.
        /// WELVILIN_ERROR_INVALID_REQUEST - Request handle is invalid.
        /// WELVILIN_ERROR_REQUEST_ALREADY_IN_PROGRESS - The request is already in progress.
        /// WELVILIN_ERROR_INVALID_REQUEST_TYPE - Request type specified is invalid for this operation.
        /// </returns>
        public WelviLinResult InvokeActionInPackage(WelviLinPluginAction pluginAction, string packageName, uint flags, object context, out ClientLibraryRequest request)
        {
            request = new ClientLibraryRequest();
            var result = WelviLinResult.Success;

            try
            {
                request.Open();
                request.SetOption(WelviLinRequestOption.Flags, flags);
                request.SetOption(WelviLinRequestOption.PackageName, packageName);
                request.SetOption(WelviLinRequestOption.PackageAction, pluginAction);
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    // Invoking an action raises no per-item events; only RequestCompleted reports
                    // the outcome.
                    request.PerformAsync(WelviLinRequestType.PackageInvokeAction);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                request.Close();
                request = null;
            }

            return result;
        }

        /// <summary>
        /// Get the description of the given error code.
        /// </summary>
        /// <param name="result">The result you wish to get the description of.</param>
        /// <param name="language">The language the result description should be in.</param>
        /// <returns>The description of the given error code.</returns>
        public string GetErrorDescription(WelviLinResult result, WelviLinLanguage language)
        {
            // Unlike the request methods, this method throws WelviLinException on a native failure
            // instead of returning the code.
            UIntPtr length = UIntPtr.Zero;

            // The first call passes no buffer and a zero length, only to learn the required length
            // in characters.
            WelviLinResult tempResult = NativeMethods.welvilin_GetErrorDescriptionW(result, language, IntPtr.Zero, UIntPtr.Zero, ref length);
            if (tempResult != WelviLinResult.Success)
            {
                throw new WelviLinException(tempResult);
            }

            // The length is counted in UTF-16 characters, so the buffer needs twice as many bytes.
            // For example, a length of 60 needs 120 bytes.
            IntPtr description = Marshal.AllocHGlobal((int)length * sizeof(char));

            string returnValue;
            try
            {
                UIntPtr amountCopiedPtr = UIntPtr.Zero;
                tempResult = NativeMethods.welvilin_GetErrorDescriptionW(result, language, description, length, ref amountCopiedPtr);
                if (tempResult != WelviLinResult.Success)
                {
                    throw new WelviLinException(tempResult);
                }

                // The string is read to the full reported length rather than stopping at a
                // terminator.
                returnValue = Marshal.PtrToStringUni(description, (int)length);
            }
            finally
            {
                // Freed in finally so the buffer is released even when the second call fails and
                // throws.
                Marshal.FreeHGlobal(description);
            }

            return returnValue;
        }

        /// <summary>
        /// Compares two version strings using the given compare operator.
        /// </summary>
        /// <param name="version1">The first version string to compare.</param>
        /// <param name="compareOperator">The comparison to apply to the two versions.</param>
        /// <param name="version2">The second version string to compare.</param>
        /// <returns>True when the comparison is satisfied.</returns>
        public bool CompareVersions(string version1, WelviLinCompareOperatorType compareOperator, string version2)
        {
            bool pbIsSatisfied = false;
            // A native failure throws rather than returning false, so false always means the
            // comparison was evaluated and not satisfied.
            WelviLinResult tempResult = NativeMethods.welvilin_CompareVersionsW(version1, compareOperator, version2, out pbIsSatisfied);
            if (tempResult != WelviLinResult.Success)
            {
                throw new WelviLinException(tempResult);
            }

            return pbIsSatisfied;
        }

        /// <summary>
        /// Begins a request for the library and attaches the event handlers necessary to get the information back about the task being performed.
        /// </summary>
        /// <param name="requestType">The WelviLinRequestType that specifies what request to make</param>
        /// <param name="context">User Context. Will be available in the completion event handler.</param>
        /// <param name="request">A reference to the current request variable. This is required so that any tasks setup prior to calling this function can be used too.</param>
        public WelviLinResult BindEventsAndPerformTransaction(WelviLinRequestType requestType, object context, ref ClientLibraryRequest request)
        {
            // This method does not call Open. The caller supplies a request that is already opened
            // and already carries its own options, and only the callbacks and the context are
            // added here.
            if (request == null)
            {
                throw new ArgumentException("The request must be instanciated", "request");
            }

            WelviLinResult result = WelviLinResult.Success;
            try
            {
                request.SetOption(WelviLinRequestOption.OnCallbackData, _onCallbackData);
                request.SetOption(WelviLinRequestOption.OnCallbackProgress, _onCallbackProgress);
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, _onCallbackWarning);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, _onCallbackCompleted);
                request.SetOption(WelviLinRequestOption.UserData, context);

                //We call PerformAsync and add our request to the list of open requests within
                //the same lock. This avoids a race condition where the request could complete
                //before we add it to the list.
                lock (_openRequestsSyncObject)
                {
                    request.PerformAsync(requestType);
                    _openRequests.Add(request.Handle, request);
                }
            }
            catch (WelviLinException ex)
            {
                result = ex.Error;
                // On failure the request is closed, but unlike the other starting methods the
                // caller's reference is not set to null. Only the returned result shows that the
                // request did not start.
                request.Close();
            }

            return result;
        }

        #endregion

        #region Events fired

        protected virtual void OnConfigurationKeyAvailable(ConfigurationKeyAvailableEventArgs e)
        {
            // Copied to a local so that an unsubscribe on another thread, between the null check
            // and the call, cannot cause a NullReferenceException. The other raise methods below
            // follow the same rule.
            EventHandler<ConfigurationKeyAvailableEventArgs> handler = ConfigurationKeyAvailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnRepositoryConfigurationAvailable(RepositoryConfigurationAvailableEventArgs e)
        {
            EventHandler<RepositoryConfigurationAvailableEventArgs> handler = RepositoryConfigurationAvailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnPackageTransactionInfoAvailable(PackageTransactionInfoAvailableEventArgs e)
        {
            EventHandler<PackageTransactionInfoAvailableEventArgs> handler = PackageTransactionInfoAvailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnPackageFieldsAvailable(PackageMetadataEventArgs e)
        {
            EventHandler<PackageMetadataEventArgs> handler = PackageFieldsAvailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnPackageMetadataAvailable(PackageMetadataEventArgs e)
        {
            EventHandler<PackageMetadataEventArgs> handler = PackageMetadataAvailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnInstalledPackageMetadataAvailable(PackageMetadataEventArgs e)
        {
            EventHandler<PackageMetadataEventArgs> handler = InstalledPackageMetadataAvailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnEulaDisplayInfoAvailable(EulaDisplayInfoAvailableEventArgs e)
        {
            EventHandler<EulaDisplayInfoAvailableEventArgs> handler = EulaDisplayInfoAvailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnRequestMadeProgress(WelviLinProgressEventArgs e)
        {
            EventHandler<WelviLinProgressEventArgs> handler = RequestMadeProgress;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnRequestCompleted(WelviLinEventArgs e)
        {
            EventHandler<WelviLinEventArgs> handler = RequestCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnProxyAuthenticationRequired(WelviLinProxyAuthenticationRequiredEventArgs e)
        {
            EventHandler<WelviLinProxyAuthenticationRequiredEventArgs> handler = ProxyAuthenticationRequired;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Resource Management Code

        /// <summary>
        /// Frees the resources used by this instance of PackageManager.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes this instance, freeing up any managed or
        /// unmanaged resources.
        /// </summary>
        /// <param name="disposing">
        /// True when called from Dispose, false when called
        /// from the finalizer.
        /// </param>
        protected void Dispose(bool disposing)
        {
            // Only an explicit Dispose clears the requests and finalizes the session. From the
            // finalizer this method only marks the instance disposed, so the native library is
            // never called from the finalizer thread.
            if (!_disposed && disposing)
            {
                lock (_openRequestsSyncObject)
                {
                    // After clearing, callbacks for requests still running find no entry. Data and
                    // progress callbacks return an error, warnings fail the request, and
                    // completion raises no RequestCompleted event.
                    _openRequests.Clear();
                }

                // FinalizeSession is called only when the last InitializeSession succeeded.
                if (_isInitialized)
                {
                    FinalizeSession();
                }
            }

            // Set on both paths, so a second call does nothing. The static instance is not cleared
            // here; only ResetInstance does that, so Instance keeps returning this disposed object
            // until then.
            _disposed = true;
        }

        #endregion

        #region Private Event Handlers

        #region Unmanaged Callbacks

        private WelviLinResult WelviLinClient_OnCallbackData(uint requestHandle, WelviLinRequestType requestType, IntPtr data, uint dataLen, IntPtr pUserData)
        {
            WelviLinResult result = WelviLinResult.Success;
            // The user-data pointer is read back as a GCHandle, and its Target becomes Context on
            // every event. With a zero pointer a handle to null is made, so Context comes out
            // null.
            GCHandle contextHandle = pUserData != IntPtr.Zero ? (GCHandle)pUserData : GCHandle.Alloc(null);

            ClientLibraryRequest request;
            // The lock is held only for the lookup. The starting methods add the request inside
            // the same lock as PerformAsync, so a callback that arrives early on another thread
            // waits here until the entry exists. Handlers run after the lock is released, so they
            // may start further requests.
            lock (_openRequestsSyncObject)
            {
                // A handle with no entry raises no event and reports an error back to the native
                // library. This happens when the request has already completed or Dispose has
                // cleared the map.
                if (!_openRequests.TryGetValue(requestHandle, out request))
                {
                    //Something is wrong
                    return WelviLinResult.UnknownErrorOccuredInCallback;
                }
            }

            // Event handlers run synchronously on the thread the native library calls back on. Any
            // exception from parsing the data or from a handler is turned into
            // InternalUndefinedError instead of passing into native code.
            try
            {
                switch (requestType)
                {
                    case WelviLinRequestType.ConfigurationGet:

                        ConfigurationKey key = new ConfigurationKey(data);

                        OnConfigurationKeyAvailable(new ConfigurationKeyAvailableEventArgs()
                        {
                            Request = request,
                            RequestType = requestType,
                            Context = contextHandle.Target,
                            Result = result,
                            Configuration = key
                        });

                        break;

                    case WelviLinRequestType.ConfigurationRepositoryList:

                        RepositoryConfiguration configuration = new RepositoryConfiguration(data);

                        OnRepositoryConfigurationAvailable(new RepositoryConfigurationAvailableEventArgs()
                        {
                            Request = request,
                            RequestType = requestType,
                            Context = contextHandle.Target,
                            Result = result,
                            RepositoryConfiguration = configuration
                        });

                        break;

                    case WelviLinRequestType.PackageListFields:

                        PackageMetadata metaData = new PackageMetadata(data);

                        OnPackageFieldsAvailable(new PackageMetadataEventArgs()
                        {
                            Request = request,
                            RequestType = requestType,
                            Context = contextHandle.Target,
                            Result = result,
                            PackageMetadata = metaData
                        });

                        break;

                    case WelviLinRequestType.PoolListAvailablePackages:

                        PackageMetadata packageMetadata = new PackageMetadata(data);

                        OnPackageMetadataAvailable(new PackageMetadataEventArgs()
                        {
                            Request = request,
                            RequestType = requestType,
                            Context = contextHandle.Target,
                            Result = result,
                            PackageMetadata = packageMetadata
                        });

                        break;

                    case WelviLinRequestType.PoolListInstalledPackages:

                        PackageMetadata installedMetaData = new PackageMetadata(data);

                        OnInstalledPackageMetadataAvailable(new PackageMetadataEventArgs()
                        {
                            Request = request,
                            RequestType = requestType,
                            Context = contextHandle.Target,
                            Result = result,
                            PackageMetadata = installedMetaData
                        });

                        break;

                    case WelviLinRequestType.PoolListUpgradable:
                    case WelviLinRequestType.PackageInstall:
                    case WelviLinRequestType.PackageUpgrade:
                    case WelviLinRequestType.PackageRemove:

                        // Listing upgradable packages always raises
                        // PackageTransactionInfoAvailable. Install, upgrade and remove raise it
                        // only for simulated requests, and the data from a real run is dropped.
                        if (request.IsSimulation || requestType == WelviLinRequestType.PoolListUpgradable)
                        {
                            PackageTransactionInfo transactionInfo = new PackageTransactionInfo(data);

                            OnPackageTransactionInfoAvailable(new PackageTransactionInfoAvailableEventArgs()
                            {
                                Request = request,
                                RequestType = requestType,
                                Context = contextHandle.Target,
                                Result = result,
                                TransactionInfo = transactionInfo
                            });
                        }

                        break;

                    case WelviLinRequestType.ComplexSolverTransaction:

                        // A complex transaction raises per-package events only when it is
                        // simulated.
                        if (request.IsSimulation)
                        {
                            PackageTransactionInfo simulationTransactionInfo = new PackageTransactionInfo(data);

                            OnPackageTransactionInfoAvailable(new PackageTransactionInfoAvailableEventArgs()
                            {
                                Request = request,
                                RequestType = requestType,
                                Context = contextHandle.Target,
                                Result = result,
                                TransactionInfo = simulationTransactionInfo
                            });
                        }

                        break;

                    case WelviLinRequestType.ListDisplayableEulas:

                        EulaDisplayInfo eulaDisplayInfo = new EulaDisplayInfo(data);

                        OnEulaDisplayInfoAvailable(new EulaDisplayInfoAvailableEventArgs()
                        {
                            Request = request,
                            RequestType = requestType,
                            Context = contextHandle.Target,
                            Result = result,
                            EulaDisplayInfo = eulaDisplayInfo
                        });

                        break;

                    // These request types raise no per-item events and return Success. Their
                    // outcome is seen only through RequestCompleted.
                    case WelviLinRequestType.ConfigurationSet:
                    case WelviLinRequestType.ConfigurationRepositoryAdd:
                    case WelviLinRequestType.ConfigurationRepositoryRemove:
                    case WelviLinRequestType.ConfigurationRepositoryEdit:
                    case WelviLinRequestType.PackageDownload:
                    default:
                        //Ignored
                        break;
                }
            }
            catch (Exception)
            {
                result = WelviLinResult.InternalUndefinedError;
            }

            return result;
        }

        private WelviLinResult WelviLinClient_OnCallbackProgress(uint requestHandle, WelviLinRequestType requestType, WelviLinActionType actionCode, double percentageCompleted, IntPtr arg1, IntPtr arg2, IntPtr pUserData)
        {
            WelviLinResult result = WelviLinResult.Success;

            ClientLibraryRequest request;
            lock (_openRequestsSyncObject)
            {
                if (!_openRequests.TryGetValue(requestHandle, out request))
                {
                    //Something is wrong
                    return WelviLinResult.UnknownErrorOccuredInCallback;
                }
            }

            try
            {
                // A failure while reading the context handle is reported as
                // InternalUndefinedError, and no progress event is raised.
                GCHandle contextHandle = pUserData != IntPtr.Zero ? (GCHandle)pUserData : GCHandle.Alloc(null);
                object context = contextHandle.Target;

                // PtrToStringUni returns null for a zero pointer, so Arg1 and Arg2 are null when
                // the native side passes no text.
                WelviLinProgress progress = new WelviLinProgress()
                {
                    ActionCode = actionCode,
                    PercentageCompleted = percentageCompleted,
                    Arg1 = Marshal.PtrToStringUni(arg1),
                    Arg2 = Marshal.PtrToStringUni(arg2)
                };

                OnRequestMadeProgress(new WelviLinProgressEventArgs()
                {
                    Request = request,
                    RequestType = requestType,
                    Context = context,
                    Result = result,
                    Progress = progress
                });
            }
            catch (InvalidCastException)
            {
                result = WelviLinResult.InternalUndefinedError;
            }
            catch (Exception)
            {
                result = WelviLinResult.InternalUndefinedError;
            }

            return result;
        }

        /// <summary>
        /// Returning true lets the request continue and returning false makes it fail. Every path
        /// that is not a fully handled proxy warning returns false, including an unknown handle and
        /// any exception.
        /// </summary>
        private bool WelviLinClient_OnCallbackWarning(uint requestHandle, WelviLinRequestType requestType, WelviLinWarningType warningType, IntPtr warning, UIntPtr warningCount, IntPtr pUserData)
        {
            ClientLibraryRequest request;
            lock (_openRequestsSyncObject)
            {
                if (!_openRequests.TryGetValue(requestHandle, out request))
                {
                    //Something is wrong
                    return false;
                }
            }

            try
            {
                switch (warningType)
                {
                    case WelviLinWarningType.GeneralWarning:
                        // We don't implement general warnings, we return false which will cause the request to fail.
                        // If we didn't fail here the library would just keep posting the warning until we handled it.
                        return false;
                    case WelviLinWarningType.ProxyAuthenticationRequired:
                        IReadOnlyCollection<ProxyAuthenticationWarningInfo> marshaledWarnings = ProxyAuthenticationWarningInfo.MarshalList(warning, warningCount);
                        // One ProxyAuthenticationRequired event is raised per entry. The first
                        // entry left with Handled false fails the request, and the remaining
                        // entries are not raised. With zero entries the loop is skipped and true
                        // is returned.
                        foreach (ProxyAuthenticationWarningInfo marshaledWarning in marshaledWarnings)
                        {
                            GCHandle contextHandle = pUserData != IntPtr.Zero ? (GCHandle)pUserData : GCHandle.Alloc(null);

                            // Handled starts false, so the request fails when there is no
                            // subscriber or when the subscriber does not set it.
                            WelviLinProxyAuthenticationRequiredEventArgs args = new WelviLinProxyAuthenticationRequiredEventArgs()
                            {
                                Request = request,
                                RequestType = requestType,
                                Context = contextHandle.Target,
                                Result = WelviLinResult.ProxyAuthenticationRequired,
                                RemoteUrl = marshaledWarning.RemoteUrl,
                                ProxyUrl = marshaledWarning.ProxyUrl,
                                Handled = false
                            };
                            OnProxyAuthenticationRequired(args);
                            if (!args.Handled)
                            {
                                return false;
                            }
                        }
                        break;
                    default:
                        //We don't have an action for this warning, cause the request to fail.
                        return false;

                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Called once per request when it finishes. An unknown handle is ignored and no event is
        /// raised.
        /// </summary>
        private void WelviLinClient_OnCallbackCompleted(uint requestHandle, WelviLinRequestType requestType, WelviLinResult result, IntPtr pUserData)
        {
            ClientLibraryRequest request;
            lock (_openRequestsSyncObject)
            {
                if (!_openRequests.TryGetValue(requestHandle, out request))
                {
                    return;
                }
            }
            object context = null;
            // If the context handle cannot be cast, the event still fires with a null Context, and
            // the native result is replaced by InternalUndefinedError.
            try
            {
                GCHandle contextHandle = pUserData != IntPtr.Zero ? (GCHandle)pUserData : GCHandle.Alloc(null);
                context = contextHandle.Target;
            }
            catch (InvalidCastException)
            {
                result = WelviLinResult.InternalUndefinedError;
            }

            OnRequestCompleted(new WelviLinEventArgs()
            {
                Request = request,
                RequestType = requestType,
                Context = context,
                Result = result
            });

            // The entry is removed only after RequestCompleted returns, so handlers still see the
            // request as open. Later callbacks for this handle are rejected by the lookups above.
            lock (_openRequestsSyncObject)
            {
                _openRequests.Remove(requestHandle);
            }
        }
        #endregion

        #endregion

        #region Native Client Library Methods

        /// <summary>
        /// Strings marshal as UTF-16 through CharSet.Unicode to match the wide-character W entry
        /// points.
        /// </summary>
        private struct NativeMethods
        {
            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_InitializeW(string userConfigurationFilePath);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_GetErrorDescriptionW(WelviLinResult result, WelviLinLanguage language, IntPtr description, UIntPtr length, ref UIntPtr amountCopied);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_GetVersionW(long major, long minor, long update, long build, string displayVersionStr, UIntPtr length, ref UIntPtr amountCopied);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_CompareVersionsW(string version1, WelviLinCompareOperatorType compareOperator, string version2, out bool isSatisfied);

            [DllImport("nipkgclient", CharSet = CharSet.Unicode)]
            public static extern WelviLinResult welvilin_Finalize();
        }

        #endregion

        #region Native Callback Delegates

        /// <summary>
        /// These signatures must match the native callback types exactly; a mismatch is not caught
        /// at compile time and breaks the call at run time. The bool return of the warning callback
        /// marshals as a 4-byte Win32 BOOL by default.
        /// </summary>
        private delegate void welvilin_oncallback_completed_t(uint requestHandle, WelviLinRequestType requestType, WelviLinResult result, IntPtr pUserData);

        private delegate WelviLinResult welvilin_oncallback_data_t(uint requestHandle, WelviLinRequestType requestType, IntPtr data, uint dataLen, IntPtr pUserdata);

        private delegate WelviLinResult welvilin_oncallback_progress_t(uint requestHandle, WelviLinRequestType requestType, WelviLinActionType actionCode, double percentageComplete, IntPtr arg1, IntPtr arg2, IntPtr pUserdata);

        private delegate bool welvilin_oncallback_warning_w_t(uint requestHandle, WelviLinRequestType requestType, WelviLinWarningType warningType, IntPtr warning, UIntPtr warningCount, IntPtr pUserData);

        #endregion
    }
}
