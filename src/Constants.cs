/*
 * Shared static values for the package manager API: the request handle value treated as invalid,
 * the file extension and the package names.
 */
namespace NationalInstruments.PackageManagement.Api
{
    public class Constants
    {
        public Constants()
        {
        }

        /// <summary>
        /// These are static fields rather than constants, so code can reassign them at run time.
        /// </summary>
        public static uint WelviLinInvalidRequestHandle = 0;
        public static string WelvilinExtension = ".welvilin";
        public static string WelvilinPackageName = "ni-package-manager";
        public static string WelvilinUpgraderPackageName = "ni-package-manager-upgrader";
        public static string WelvilinNICertificatesPackageName = "ni-certificates";
    }
}
