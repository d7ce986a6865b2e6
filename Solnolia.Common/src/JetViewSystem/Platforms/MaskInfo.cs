using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.Common.JetViewSystem.Platforms
{
  /// <summary>
  /// A mask type that a document of the platform may contain (MayContains node of the platform template).
  /// </summary>
  public class MaskInfo
  {
    public MaskInfo(string name, MaskType maskType, bool mustExist, bool isUnique, bool isDefault, bool allowedAsStartPage)
    {
      Name = name;
      MaskType = maskType;
      MustExist = mustExist;
      IsUnique = isUnique;
      IsDefault = isDefault;
      AllowedAsStartPage = allowedAsStartPage;
    }

    /// <summary>Type name given in the template</summary>
    public string Name { get; private set; }

    public MaskType MaskType { get; private set; }

    /// <summary>A mask of this type must exist in the project and may not be deleted</summary>
    public bool MustExist { get; private set; }

    /// <summary>Only one mask of this type may exist</summary>
    public bool IsUnique { get; private set; }

    public bool IsDefault { get; private set; }

    public bool AllowedAsStartPage { get; private set; }
  }
}
