#pragma warning disable 1591

namespace NationalInstruments.PackageManagement.Api
{
	/// <summary>
	/// No base type is given, so the enum is backed by int, and every value here fits in it. C#
	/// allows a cast from any int, even one that matches no member. For such a value Enum.IsDefined
	/// returns false and ToString yields the bare number, e.g. (WelviLinResult)(-125803) prints
	/// "-125803" because the Gui block skips that value.
	/// </summary>
	public enum WelviLinResult
	{
		/// <summary>
		/// Zero is also default(WelviLinResult), so a field or array element of this type that was
		/// never assigned reads as Success. A test of result &lt; 0 separates Success from every
		/// other member, including those whose names end in Warning or say RebootNeeded.
		/// </summary>
		Success                                                  =  0,
		/// <summary>
		/// Opens the first block, which runs without a gap from -125000 down to -125095. A code's
		/// distance from -125000 is its position in the block, e.g. InvalidRepositoryUri at -125008
		/// sits eight places after this member.
		/// </summary>
		ClientInsufficientResources                              = -125000,
		ServerInsufficientResources                              = -125001,
		InvalidRequestHandle                                     = -125002,
		InvalidRepositoryName                                    = -125003,
		InvalidRepositoryType                                    = -125004,
		RepositoryAlreadyExistsAtUri                             = -125005,
		RepositoryNameAlreadyTaken                               = -125006,
		RepositoryUriAlreadyTaken                                = -125007,
		InvalidRepositoryUri                                     = -125008,
		MissingRepositoryType                                    = -125009,
		UnsupportedRepositoryType                                = -125010,
		RepoUriNotAvailable                                      = -125011,
		CouldNotOpenRepository                                   = -125012,
		Md5ChecksumFailed                                        = -125013,
		UnknownErrorOccuredInCallback                            = -125014,
		PregexInvalidPattern                                     = -125015,
		InvalidVersionString                                     = -125016,
		InvalidConfigurationAttribute                            = -125017,
		InvalidArchitectureProcessor                             = -125018,
		InvalidArchitectureOs                                    = -125019,
		NoPackagesToInstall                                      = -125020,
		NoPackagesToRemove                                       = -125021,
		PackageDoesNotExist                                      = -125022,
		InvalidPkgAttributeReturnType                            = -125023,
		FailedToOpenFile                                         = -125024,
		InvalidPath                                              = -125025,
		InvalidArchive                                           = -125026,
		InvalidIpkPackage                                        = -125027,
		FailedToCopyFile                                         = -125028,
		/// <summary>
		/// Like every other non-zero member, cancellation is negative, so code that checks only the
		/// sign reports a user cancellation the same way as a failure; compare against this exact
		/// member to tell the two apart.
		/// </summary>
		UserCancelledRequest                                     = -125029,
		CouldNotCreateRepoCacheDirectory                         = -125030,
		CouldNotDownloadRepository                               = -125031,
		InvalidPackageStructure                                  = -125032,
		FailedCreatingTempDir                                    = -125033,
		InvalidSystemArchitecture                                = -125034,
		AttributeValueNotValidBoolean                            = -125035,
		AttributeValueNotValidNumber                             = -125036,
		AttributeValueNotValidString                             = -125037,
		RequiredAttributeValueCannotBeEmpty                      = -125038,
		MissingAttributeColonSeparator                           = -125039,
		InvalidPackageAttributeValue                             = -125040,
		EmptyPackageAttributeName                                = -125041,
		InvalidPackageNameAttribute                              = -125042,
		PackageAttributeNameDoesNotExist                         = -125043,
		RepositoryNotLoaded                                      = -125044,
		EmptyConfigAttributeName                                 = -125045,
		InvalidConfigAttribute                                   = -125046,
		GenericListAvailablePackagesError                        = -125047,
		CannotLoadRepository                                     = -125048,
		NoWriteAccess                                            = -125049,
		CouldNotDownloadPackage                                  = -125050,
		CouldNotCreatePackageCacheDirectory                      = -125051,
		PackageSignatureValidationFailed                         = -125052,
		IncorrectServerResponse                                  = -125053,
		CannotAcquireAdminLock                                   = -125054,
		CompareVersionsInvalidOperator                           = -125055,
		NoPackagesToDownload                                     = -125056,
		PackMissingRequiredAttributeInControlFile                = -125057,
		NoPackageSpecified                                       = -125058,
		EmptyRepositoryDirectory                                 = -125059,
		InvalidRepositoryDirectory                               = -125060,
		PathToFileListCannotBeEmpty                              = -125061,
		PackageDirectoryCannotBeEmpty                            = -125062,
		PackagePathCannotBeEmpty                                 = -125063,
		CouldNotOpenFileList                                     = -125064,
		ConvertionToRelativePathFailed                           = -125065,
		ConvertionToAbsoluteUrlFailed                            = -125066,
		UnsolvableTransaction                                    = -125067,
		EulasNotAccepted                                         = -125068,
		SettingNotConfigurable                                   = -125069,
		SettingsDirectoryError                                   = -125070,
		/// <summary>
		/// Though named for a follow-up step rather than a failure, this value sits among the
		/// failures of the first block and is negative, so a caller that branches on the sign alone
		/// treats it as an error.
		/// </summary>
		RebootNeeded                                             = -125071,
		EmptyRepositoryName                                      = -125072,
		EmptyRepositoryUri                                       = -125073,
		RequiredRepositoryUri                                    = -125074,
		EulaDisplayPackagePayloadDirMissing                      = -125075,
		EulaDisplayPackagePayloadDirIterationError               = -125076,
		EulaDisplayPackageMissingRtfFile                         = -125077,
		AttributeValueNotValidUnsignedLongLong                   = -125078,
		RepositoryDoesNotExist                                   = -125079,
		EulaDisplayPackagesNotFound                              = -125080,
		CompatibilityVersionError                                = -125081,
		GetInstalledPackagesPluginError                          = -125082,
		PackageOperationPluginInstallError                       = -125083,
		PackageOperationPluginRemoveError                        = -125084,
		PackageOperationPluginReinstallError                     = -125085,
		PackageOperationPluginUpgradeError                       = -125086,
		PackageOperationPluginDowngradeError                     = -125087,
		ForEachInstalledPackagePluginError                       = -125088,
		CreatePackagePluginError                                 = -125089,
		BeginTransactionPluginError                              = -125090,
		EndTransactionPluginError                                = -125091,
		/// <summary>
		/// WelviLinWarningType also has a member with this name, but with value 1. The two enums
		/// are distinct types, so neither converts to the other without an explicit cast, and such
		/// a cast keeps the number rather than matching the name.
		/// </summary>
		ProxyAuthenticationRequired                              = -125092,
		InvalidPathEmpty                                         = -125093,
		FeedUpdateFailed                                         = -125094,
		/// <summary>
		/// Last member of the first block; no member is numbered between -125096 and -125199.
		/// </summary>
		FeedUpdateAllFailed                                      = -125095,
		/// <summary>
		/// Starts the block whose names begin with Internal, running from -125200 to -125223
		/// without gaps.
		/// </summary>
		InternalBadArgument                                      = -125200,
		InternalNotImplemented                                   = -125201,
		InternalUndefinedError                                   = -125202,
		InternalMissingAttrNameInNameValueMap                    = -125203,
		InternalArrayMustBeEmpty                                 = -125204,
		InternalFailedToFreeArchive                              = -125205,
		InternalFailedToReadFile                                 = -125206,
		InternalNotConnectedToRepository                         = -125207,
		InternalInvalidObjectState                               = -125208,
		InternalFailedGettingConfiguration                       = -125209,
		InternalFailedSettingConfiguration                       = -125210,
		InternalMissingInstalledSoftwareCfg                      = -125211,
		InternalInvalidPackageAttributeId                        = -125212,
		InternalUnexpectedLibArchiveError                        = -125213,
		InternalInvalidPluginName                                = -125214,
		InternalFailedCreatingCurlHandle                         = -125215,
		InternalUndefinedWelvilinAttribute                          = -125216,
		InternalBadProblemRuleType                               = -125217,
		InternalTransactionNotAvailable                          = -125218,
		InternalCannotConvertTransactionOptionValue              = -125219,
		InternalCannotGetSettingsDirectory                       = -125220,
		InternalAddRepositoryExists                              = -125221,
		InternalGettingUnfilledEulaInfoStruct                    = -125222,
		InternalSettingFilledEulaInfoStruct                      = -125223,
		/// <summary>
		/// After -125223 the numbering skips -125224 through -125226, so those three ints cast to
		/// this enum match no member. This code and the next continue at -125227 and -125228 and,
		/// unlike their neighbours, carry no Internal prefix.
		/// </summary>
		FailedToWriteToConfiguration                             = -125227,
		FailedToOpenFeed                                         = -125228,
		/// <summary>
		/// Starts at -125401, leaving -125229 through -125400 unnamed. From here on the members
		/// come in small blocks, most starting at a multiple of ten, and each block's names share a
		/// prefix such as Plugin, PathResolver or CustomActionExecutor.
		/// </summary>
		PluginUnknownError                                       = -125401,
		PluginFeatureNotImplemented                              = -125402,
		PluginFeatureUnavailableError                            = -125403,
		PluginInvalidArgumentError                               = -125404,
		ErrorWhileThrowingException                              = -125405,
		PluginFunctionDescriptionMissingError                    = -125406,
		RemoveFileError                                          = -125407,
		UnsupportedPackageActionError                            = -125408,
		FileDoesNotExistError                                    = -125409,
		/// <summary>
		/// The AgentInterface codes run from -125410 to -125414 and the next block begins at
		/// -125420, so -125415 through -125419 match no member.
		/// </summary>
		AgentInterfaceOnTransactionBeginError                    = -125410,
		AgentInterfaceOnTransactionEndError                      = -125411,
		AgentInterfaceOnTransactionStepError                     = -125412,
		AgentInterfaceOnTransactionListInstalledError            = -125413,
		AgentInterfaceOnTransactionCreatePackageError            = -125414,
		/// <summary>
		/// The PathResolver codes occupy -125420 to -125426; the following three values up to
		/// -125429 are unnamed.
		/// </summary>
		PathResolverRootNameError                                = -125420,
		PathResolverUserError                                    = -125421,
		PathResolverBitnessError                                 = -125422,
		PathResolverUnknownRootName                              = -125423,
		PathResolverGetKnownFolderPathError                      = -125424,
		PathResolverGetEnvironmentVariableError                  = -125425,
		PathResolverUnsupportedRootNameSuffixError               = -125426,
		/// <summary>
		/// Win32, process, registry and fast-startup codes share one block from -125430 to -125439.
		/// The CustomActionExecutor codes follow directly, from -125440 to -125446.
		/// </summary>
		Win32Disable64bitRedirectionError                        = -125430,
		Win32Enable64bitRedirectionError                         = -125431,
		CreateProcessError                                       = -125432,
		WaitForProcessError                                      = -125433,
		GetProcessExitCodeError                                  = -125434,
		RegistryQueryError                                       = -125435,
		WindowsFastStartupOverrideError                          = -125436,
		WindowsFastStartupSetByGroupPolicyError                  = -125437,
		FileSystemMoveFileSecurityError                          = -125438,
		RegistrySetError                                         = -125439,
		CustomActionExecutorRunQueueError                        = -125440,
		CustomActionExecutorReturnCodeError                      = -125441,
		CustomActionExecutorRootPathNotSetError                  = -125442,
		CustomActionExecutorRunCustomActionError                 = -125443,
		CustomActionExecutorFileNotInPackageError                = -125444,
		CustomActionExecutorFileNotSpecifiedError                = -125445,
		CustomActionExecutorInpackageNotAllowedToRunError        = -125446,
		/// <summary>
		/// The InstallationTracker codes run from -125450 to -125458, with -125447 through -125449
		/// and -125459 left unnamed.
		/// </summary>
		InstallationTrackerBackupError                           = -125450,
		InstallationTrackerPackageError                          = -125451,
		InstallationTrackerRootPathError                         = -125452,
		InstallationTrackerFilePathError                         = -125453,
		InstallationTrackerFileRootError                         = -125454,
		InstallationTrackerInternalDatabaseUsageError            = -125455,
		InstallationTrackerInputDataError                        = -125456,
		InstallationTrackerCustomActionError                     = -125457,
		InstallationTrackerBackupCleanError                      = -125458,
		/// <summary>
		/// The Installer codes occupy -125460 to -125466.
		/// </summary>
		InstallerFileNotFoundError                               = -125460,
		InstallerCreateDirectoriesError                          = -125461,
		InstallerErrorForRootName                                = -125462,
		InstallerGetTempDirectoryError                           = -125463,
		InstallerMoveToTempError                                 = -125464,
		InstallerScheduleMoveError                               = -125465,
		InstallerScheduleFilesElevationError                     = -125466,
		/// <summary>
		/// Only two Context codes exist, at -125470 and -125471.
		/// </summary>
		ContextGetCurrentUserError                               = -125470,
		ContextGetCurrentUserWin32Error                          = -125471,
		/// <summary>
		/// The Mediator codes run from -125480 to -125485.
		/// </summary>
		MediatorPackageVersionError                              = -125480,
		MediatorTaskMediatorCannotBeSet                          = -125481,
		MediatorRemoveTempError                                  = -125482,
		MediatorLogFileDirectoryCreationError                    = -125483,
		MediatorLogFileCreationError                             = -125484,
		MediatorLogFileWriteError                                = -125485,
		/// <summary>
		/// PackageReader and Msi codes share the block from -125490 to -125499.
		/// CreateCompareLastWriteTimesError fills its last slot even though it shares neither
		/// prefix.
		/// </summary>
		PackageReaderReadError                                   = -125490,
		PackageReaderIteratorError                               = -125491,
		PackageReaderLoadInstructionsError                       = -125492,
		PackageReaderBadValueError                               = -125493,
		PackageReaderMissingAttributeError                       = -125494,
		MsiDatabaseOpenFailed                                    = -125495,
		MsiFileNotFound                                          = -125496,
		PackageReaderMissingCustomActionExecutable               = -125497,
		PackageReaderInvalidInPackageAttribute                   = -125498,
		CreateCompareLastWriteTimesError                         = -125499,
		/// <summary>
		/// Holds -125500 on its own; the Uninstaller codes begin at -125510.
		/// </summary>
		FileAgentConsoleError                                    = -125500,
		UninstallerErrorForRootName                              = -125510,
		/// <summary>
		/// Despite the Warning suffix, this member is negative like the errors beside it, so only a
		/// comparison against this exact value distinguishes it from them.
		/// </summary>
		UninstallerFileNotFoundWarning                           = -125511,
		UninstallerScheduleDeleteError                           = -125512,
		UninstallerScheduleFilesElevationError                   = -125513,
		UninstallerEmptyFilePathError                            = -125514,
		/// <summary>
		/// The Sqlite codes occupy -125520 to -125523.
		/// </summary>
		SqliteStatementError                                     = -125520,
		SqliteNoDatabaseError                                    = -125521,
		SqliteDatabaseError                                      = -125522,
		SqliteInternalDatabaseUsageError                         = -125523,
		/// <summary>
		/// Three codes fill -125530 to -125532; the last of them is an Installer code placed after
		/// the Msi pair rather than in the -125460 block.
		/// </summary>
		MsiInstallationError                                     = -125530,
		MsiUninstallationError                                   = -125531,
		InstallerUnexpectedError                                 = -125532,
		/// <summary>
		/// This block holds -125540 to -125542 and mixes a console error, an upgrade error and an
		/// upgrade warning under one range.
		/// </summary>
		WinInstallAgentConsoleError                              = -125540,
		UpgradeError                                             = -125541,
		/// <summary>
		/// Negative despite its Warning suffix, so, like UninstallerFileNotFoundWarning, it can
		/// only be told apart from failures by its exact value.
		/// </summary>
		UpgradeSourceNoLongerInstalledWarning                    = -125542,
		/// <summary>
		/// The NiPaths codes run from -125550 to -125553.
		/// </summary>
		NiPathsUnableToLoadMifsystemutilityDllError              = -125550,
		NiPathsInvalidParameter                                  = -125551,
		NiPathsUnexpectedError                                   = -125552,
		NiPathsWindowsFunctionError                              = -125553,
		/// <summary>
		/// These two codes, at -125560 and -125561, share a block without sharing a name prefix.
		/// </summary>
		WinMifRecorderError                                      = -125560,
		AgentForwardIncompatibility                              = -125561,
		/// <summary>
		/// CacherError alone holds -125570. The next two members, at -125600 and -125620, sit alone
		/// after wider gaps.
		/// </summary>
		CacherError                                              = -125570,
		PathNotAbsoluteError                                     = -125600,
		PackageValidationError                                   = -125620,
		/// <summary>
		/// Starts the Gui block at -125800. The value -125803 is skipped, so GuiRebooting is
		/// -125804 and GuiDuplicatedFlag is -125808.
		/// </summary>
		GuiUnknownCommand                                        = -125800,
		GuiUnknownFlag                                           = -125801,
		GuiInstanceAlreadyRunning                                = -125802,
		GuiRebooting                                             = -125804,
		GuiInvalidCommandCombination                             = -125805,
		GuiInvalidFlagCombination                                = -125806,
		GuiNoCommandSpecified                                    = -125807,
		GuiDuplicatedFlag                                        = -125808,
		/// <summary>
		/// The Cli codes run from -125900 to -125904, then jump to -125950 and -125951 for the two
		/// that follow.
		/// </summary>
		CliUnknownCommand                                        = -125900,
		CliNoHelpForSpecifiedCommand                             = -125901,
		CliUtf8LocaleRequired                                    = -125902,
		CliCouldNotSetConsoleCtrlHandler                         = -125903,
		CliCompareVersionsIncorrectArgumentCount                 = -125904,
		CliInternalInvalidCallbackUserdata                       = -125950,
		CliRepoUpdateFailed                                      = -125951,
		/// <summary>
		/// Starts the Curl block, which runs without a gap from -126000 to -126036 and then jumps
		/// to four internal codes at -126096 through -126099. Values from -126037 to -126095 match
		/// no member.
		/// </summary>
		CurlSslNotConfiguredOrSupportedOnOs                      = -126000,
		CurlTimeoutOccurred                                      = -126001,
		CurlCouldNotConnectToHost                                = -126002,
		CurlServerNotResponding                                  = -126003,
		CurlProtocolNotSupported                                 = -126004,
		CurlMalformedUrl                                         = -126005,
		CurlCouldNotConnect                                      = -126006,
		CurlCannotAccessOrOpenFile                               = -126007,
		CurlInvalidFileName                                      = -126008,
		CurlLibraryNotLoaded                                     = -126009,
		CurlUnAuthorized                                         = -126010,
		CurlCannotConvertFilestreamToBuffer                      = -126011,
		CurlCouldNotUseCaCert                                    = -126012,
		CurlCouldNotVerifyServerAuthenticity                     = -126013,
		CurlAbortedByCallback                                    = -126014,
		CurlCouldNotReadFile                                     = -126015,
		CurlGenericWriteError                                    = -126016,
		CurlGenericReadError                                     = -126017,
		CurlGenericUploadFailed                                  = -126018,
		CurlGenericSendError                                     = -126019,
		CurlGenericReceiveError                                  = -126020,
		CurlFileSizeLimitExceeded                                = -126021,
		CurlAccessForbidden                                      = -126022,
		CurlRemoteFileNotFound                                   = -126023,
		CurlRemoteFileAlreadyExists                              = -126024,
		CurlUnsufficientStorageSpace                             = -126025,
		CurlUnrecognizedTransferEncoding                         = -126026,
		CurlRedirectsLimitExceeded                               = -126027,
		CurlSocketNotReady                                       = -126028,
		CurlUnknownCurlError                                     = -126029,
		CurlInvalidOrUnsupportedProtocol                         = -126030,
		CurlUndefinedServerKey                                   = -126031,
		CurlGenericEncryptionError                               = -126032,
		CurlGenericDecryptionError                               = -126033,
		CurlRequestHeaderDoesNotExist                            = -126034,
		CurlServerClosedConnectionPrematurely                    = -126035,
		CurlRedirectForbidden                                    = -126036,
		CurlInternalErrorSettingCurlOption                       = -126096,
		CurlInternalErrorSettingCurlFormOption                   = -126097,
		CurlInternalErrorGettingCurlOption                       = -126098,
		CurlInternalUndefinedError                               = -126099,
		/// <summary>
		/// The SolverProblem codes occupy -126100 to -126117 without gaps.
		/// </summary>
		SolverProblemDistUpgrade                                 = -126100,
		SolverProblemInferiorArch                                = -126101,
		SolverProblemUpdate                                      = -126102,
		SolverProblemJobConflictingRequests                      = -126103,
		SolverProblemJobUnsupportedRequest                       = -126104,
		SolverProblemJobNothingProvidesDep                       = -126105,
		SolverProblemJobUnknownPackage                           = -126106,
		SolverProblemJobDepProvidedBySystem                      = -126107,
		SolverProblemDependencyProblem                           = -126108,
		SolverProblemPackageNotInstallable                       = -126109,
		SolverProblemNothingProvidesDependency                   = -126110,
		SolverProblemSameName                                    = -126111,
		SolverProblemPackageConflict                             = -126112,
		SolverProblemPackageObsoletes                            = -126113,
		SolverProblemInstalledPackageObsoletes                   = -126114,
		SolverProblemPackageImplicitlyObsoletes                  = -126115,
		SolverProblemPackageRequires                             = -126116,
		SolverProblemPackageSelfConflict                         = -126117,
		/// <summary>
		/// The Admin codes run from -126200 to -126220.
		/// </summary>
		AdminCannotFindDepotDirectory                            = -126200,
		AdminPackageMissingRequiredAttribute                     = -126201,
		AdminInvalidPoolStoragePolicy                            = -126202,
		AdminConfigurationDoesNotExist                           = -126203,
		AdminCannotFindSpecifiedPackageRepository                = -126204,
		AdminPackageRepositoryAlreadyRegistered                  = -126205,
		AdminPackageWithVersionNotFoundInPool                    = -126206,
		AdminCannotDoOperationOnAClosedDepot                     = -126207,
		AdminUnsupportedStoragePolicy                            = -126208,
		AdminInvalidStoragePolicy                                = -126209,
		AdminInvalidConfigTokenValue                             = -126210,
		AdminMissingLocationForUserDefinedPoolStoragePolicy      = -126211,
		AdminNoPackageFoundForPackageRepository                  = -126212,
		AdminMapfileCorrupt                                      = -126213,
		AdminInvalidPackageName                                  = -126214,
		AdminInvalidPackageRepositoryInBuildlist                 = -126215,
		AdminInvalidPackageRepositoryStagenameInBuildlist        = -126216,
		AdminBuildPackagePathDoesNotExistInPool                  = -126217,
		AdminAddToPoolRenameNotSupported                         = -126218,
		AdminCorruptBuildlistFile                                = -126219,
		AdminCannotWriteToDepotConfigurationFile                 = -126220,
		/// <summary>
		/// The internal admin codes sit at the far end of the admin range, from -126295 down to
		/// -126299, leaving -126221 through -126294 unnamed.
		/// </summary>
		InternalAdminPackageRepositoryNotInitialized             = -126295,
		InternalAdminPackageRepositoryNotOpened                  = -126296,
		InternalAdminDepotDirectoryNotSpecified                  = -126297,
		InternalAdminDepotNotOpened                              = -126298,
		InternalAdminUndefinedError                              = -126299,
		/// <summary>
		/// Starts the final block, -126300 to -126306, which holds the most negative values of the
		/// enum.
		/// </summary>
		DotnetRequiresReboot                                     = -126300,
		DotnetCouldNotBeInstalled                                = -126301,
		OsNotX64                                                 = -126302,
		OsNotWindows7Sp1OrGreater                                = -126303,
		ProblemWhenLaunchingRequiredFile                         = -126304,
		AutomaticRebootFailed                                    = -126305,
		/// <summary>
		/// At -126306 this is the smallest value in the enum, so any int below it cast to this type
		/// matches no member. The trailing comma after it is legal C#, so a member can be appended
		/// on the next line; it needs a value no other member uses, or ToString and Enum.GetName
		/// would return only one of the two names.
		/// </summary>
		ElevatedPrivilegesRequired           = -126306,
	}
}
#pragma warning restore 1591
