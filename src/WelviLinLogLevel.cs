/*
 * Log severities are distinct powers of two from 1 to 16, with NotSet at 0, so several levels fit
 * in one int, for example Error | Critical = 8 + 16 = 24.
 */
namespace NationalInstruments.PackageManagement.Api
{
    public enum WelviLinLogLevel : int
    {
        [System.ComponentModel.Description("Unset Value")]
        NotSet = 0,
        [System.ComponentModel.Description("Shows developer information messages")]
        Info = 1,
        [System.ComponentModel.Description("Shows developer debugging messages")]
        Debug = 2,
        [System.ComponentModel.Description("Shows user level errors (plugin responsible for localizing) displayed if user passes 'verbose' option")]
        User = 4,
        [System.ComponentModel.Description("Shows package level errors")]
        Error = 8,
        [System.ComponentModel.Description("Shows critical plugin functionality errors (plugin cannot run).")]
        Critical = 16,
    }
}
