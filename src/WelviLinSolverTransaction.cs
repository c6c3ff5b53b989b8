using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.PackageManagement.Api
{
  /// <summary>
  /// Solver transactions
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1712:DoNotPrefixEnumValuesWithTypeName", Justification = "WelviLin nativecode not done yet")]
  public enum WelviLinSolverTransaction : uint
  {
    /// <summary>
    /// NotSet
    /// </summary>
    NotSet = 0,
    /// <summary>
    /// Install
    /// </summary>
    Install = 1,
    /// <summary>
    /// Remove
    /// </summary>
    Remove,
    /// <summary>
    /// Reinstall
    /// </summary>
    Reinstall,
    /// <summary>
    /// Upgrade
    /// </summary>
    Upgrade,
    /// <summary>
    /// Downgrade
    /// </summary>
    Downgrade,

    /// <summary>
    /// Max count.
    /// </summary>
    MaxCount
  }
}
