/*
 * Lists processor architectures with implicit int values: Unspecified 0, None 1, All 2, Any 3, X86
 * 4, X64 5 and Armv7A 6, with MaxCount at 7. These numbers shift if members are reordered.
 */
namespace NationalInstruments.PackageManagement.Api
{
    public enum WelviLinProcessor : int
    {
        Unspecified = 0,
        [System.ComponentModel.Description("Cpu is not applicable")]
        None,
        [System.ComponentModel.Description("A bucket for all architectures")]
        All,
        [System.ComponentModel.Description("A wildcard that is replaced with a list of all the architectures")]
        Any,
        [System.ComponentModel.Description("Intel/AMD i386 i486 etc 32-bit processor")]
        X86,
        [System.ComponentModel.Description("Intel/AMD 64-bit processor")]
        X64,
        [System.ComponentModel.Description("ARM7 Cortex A series")]
        Armv7A,

        MaxCount
    }
}
