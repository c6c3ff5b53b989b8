/*
 * Comparison operators numbered 1 to 6; NotSet is 0 and MaxCount is 7.
 */
namespace NationalInstruments.PackageManagement.Api
{
    public enum WelviLinCompareOperatorType : uint
    {
        // 0 is unused
        NotSet = 0,
        LessThan = 1,
        LessThanOrEqual = 2,
        Equal = 3,
        NotEqual = 4,
        GreaterThanOrEqual = 5,
        GreaterThan = 6,

        MaxCount
    }
}
