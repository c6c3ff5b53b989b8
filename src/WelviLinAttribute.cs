/*
 * Names the metadata fields a package record can carry, and the flags that describe a field's
 * format and handling. WelviLinAttribute members get implicit consecutive int values starting at
 * Package = 1, so each number depends on declaration order. WelviLinAttributeFlag members are
 * distinct single bits, so several traits fit in one int, for example Required | String | Folded =
 * 1 + 64 + 4 = 69.
 */
using System;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Only NotSet has an explicit value, so Essential is 7, the relations run from Depends at 8 to
    /// Enhances at 16, and InstalledSize is 17; inserting or reordering a member renumbers
    /// everything after it.
    /// </summary>
    public enum WelviLinAttribute : int
    {
        // core attributes used by most packages in some manner
        NotSet = 0,
        Package,
        Source,
        Version,
        Section,
        Priority,
        Architecture,
        Essential,

        // package relations
        Depends,
        PreDepends,
        Recommends,
        Suggests,
        Conflicts,
        Breaks,
        Provides,
        Replaces,
        Enhances,

        // Individual Package Attributes
        InstalledSize,
        Maintainer,
        Description,
        Homepage,
        Size,
        [System.ComponentModel.Description("Only used by the packages file")]
        Filename,
        [System.ComponentModel.Description("Only used by the packages file")]
        MD5Sum,
        [System.ComponentModel.Description("Only used by the packages file")]
        BuiltUsing,
        Plugin,
        ReleaseNotes,
        HardwareSupport,
        Tags,
        [System.ComponentModel.Description("The installed packages with this attribute set to true are considered to be installed by a user, thus not installed to fulfill some dependency. This is needed input for the calculation of unneeded packages when removing a package.")]
        UserVisible,
        RepositoryName,
        DisplayName,
        DisplayVersion,
        [System.ComponentModel.Description("The installed packages with this attribute set to true are considered to be locked, preventing to change it's installed state.")]
        Locked,
        [System.ComponentModel.Description("Indicates that the EULA in a EULA display package should be shown on a separate dialog with other EULAs of the same category. The dialog is given the same priority as the EULA with the lowest EulaPriority value. Applicable for packages whose 'Plugin' is 'eula'.")]
        EulaCategory,
        [System.ComponentModel.Description("The priority sort index when returning a list of EULAs to the user.  Defaults to '0'. Can be negative. Applicable for packages whose 'Plugin' is 'eula'.")]
        EulaPriority,

        /// <summary>
        /// Supplements continues the count at 36, right after EulaPriority at 35, because blank
        /// lines and comments between members do not restart the numbering.
        /// </summary>
        Supplements,
        SoftwareSupport,
        OsSupport,
        LanguageSupport,
        StoreProduct,

        [System.ComponentModel.Description("A list of required EULA display package names.")]
        Eula,

        [System.ComponentModel.Description("This attribute is for EULA display packages only. Defines the name to show above the EULA when the EULA is displayed. May or may not be the same as the display name for the EULA package.")]
        EulaTitle,

        [System.ComponentModel.Description("A list of subtypes of the wininst plugin.")]
        WinInstType,

        [System.ComponentModel.Description("This value is for Package Manager use only. It is used to detect whether a package is compatible with the current version of Package Manager.")]
        CompatibilityVersion,

        [System.ComponentModel.Description("Indicates whether to activate after package installation.")]
        ActivateAfterInstallation,

        /// <summary>
        /// MaxCount is 46, one past ActivateAfterInstallation at 45, which equals the number of
        /// members above it including NotSet.
        /// </summary>
        MaxCount
    }

    /// <summary>
    /// Each member other than None is a different power of two from 1 to 2048, so one int can hold
    /// any mix of traits and each trait can be tested with a bitwise AND; None (0) means no trait
    /// is set.
    /// </summary>
    public enum WelviLinAttributeFlag : int
    {
        None = 0,
        Required = 1 << 0,
        [System.ComponentModel.Description("The field, including its value, must be a single line. Folding of the field is not permitted. This is the default field type if the definition of the field does not specify a different type.")]
        Simple = 1 << 1,
        [System.ComponentModel.Description("The value of a folded field is a logical line that may span several lines. The lines after the first are called continuation lines and must start with a space or a tab. Whitespace, including any newlines, is not significant in the field values of folded fields")]
        Folded = 1 << 2,
        [System.ComponentModel.Description("The value of a multiline field may comprise multiple continuation lines. The first line of the value, the part on the same line as the field name, often has special significance or may have to be empty. Other lines are added following the same syntax as the continuation lines of the folded fields. Whitespace, including newlines, is significant in the values of multiline fields.")]
        Multiline = 1 << 3,
        /// <summary>
        /// Long (16), Bool (32), String (64) and Array (128), together with UnsignedLongLong (1024)
        /// below, mark value types; Array has its own bit, so it can be joined with an element
        /// type, for example Array | String = 192.
        /// </summary>
        Long = 1 << 4,
        Bool = 1 << 5,
        String = 1 << 6,
        Array = 1 << 7,
        [System.ComponentModel.Description("Stuff that's not defined in libsolv Repodata but inside libsolv Solvable")]
        SolvableCore = 1 << 8,
        [System.ComponentModel.Description("Runtime Autogenerated Attributes are ignored when loading Package Metadata")]
        RuntimeAutogen = 1 << 9,
        UnsignedLongLong = 1 << 10,
        [System.ComponentModel.Description("Additional user-defined fields starting with XB- XS-.")]
        UserDefinedField = 1 << 11,
    }
}
