namespace NationalInstruments.PackageManagement.Api
{
    // What action to tell a plugin to do to a package
    public enum WelviLinPluginAction : uint
    {
        [System.ComponentModel.Description("Plugin action not set")]
        NotSet = 0,
        /// <summary>
        /// LaunchExecutable takes value 1 implicitly.
        /// </summary>
        [System.ComponentModel.Description("Launch")]
        LaunchExecutable,

        /// <summary>
        /// MaxCount is 2 and bounds valid actions.
        /// </summary>
        MaxCount
    }
}
