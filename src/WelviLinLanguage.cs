/*
 * Assigns fixed hexadecimal uint codes to six languages, plus CurrentThreadLocale at 0.
 */
namespace NationalInstruments.PackageManagement.Api
{
    // this is basically just Windows' LanguageCodes
    public enum WelviLinLanguage : uint
    {
        CurrentThreadLocale = 0x0000,
        English = 0x0409,
        French = 0x040C,
        German = 0x0407,
        Japanese = 0x0411,
        Korean = 0x0412,
        SimplifiedChinese = 0x0804,
    }
}
