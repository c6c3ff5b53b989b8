/*
 * Package plugin kinds numbered 1 to 5; MaxCount is 6.
 */
namespace NationalInstruments.PackageManagement.Api
{
    public enum WelviLinPlugin : uint
    {
        // 0 is unused
        NotSet = 0,
        File,
        Wininst,
        Opkg,
        Simple,
        Eula,

        MaxCount
    }
}
