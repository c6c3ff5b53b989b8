/*
 * Package priority levels, Essential = 1 through Extra = 6; MaxCount is 7.
 */
namespace NationalInstruments.PackageManagement.Api
{
    public enum WelviLinPriority : uint
    {
        // 0 is unused
        NotSet = 0,
        Essential,
        Required,
        Important,
        Standard,
        Optional,
        Extra,

        MaxCount
    }
}
