using System.IO;

namespace Solnolia.Common.Components.Extensions
{
  public static class FileAttributesExtensions
  {
    /// <summary>
    /// Activates the 'flagToAdd' for 'attribute' by a binary-or.
    /// </summary>
    /// <param name="attribute">Attribute to toggle flag at.</param>
    /// <param name="flagToAdd">Flag to be toggle.</param>
    /// <returns>The modified attribute.</returns>
    public static FileAttributes ActivateFlag(this FileAttributes attribute,
      FileAttributes flagToAdd)
    {
      attribute |= flagToAdd;
      return attribute;
    }

    /// <summary>
    /// Deactivates the 'flagToRemove' for 'attribute' by a binary and-combination.
    /// </summary>
    /// <param name="attribute">Attribute to toggle flag at.</param>
    /// <param name="flagToRemove">flag to be toggle.</param>
    /// <returns>The changed attribute.</returns>
    public static FileAttributes DeactivateFlag(this FileAttributes attribute,
      FileAttributes flagToRemove)
    {
      attribute = attribute & (~flagToRemove);
      return attribute;
    }

    /// <summary>
    /// Changes the state of the 'flagToToggle' by an binary exclusive-or operation.
    /// </summary>
    /// <param name="attribute">Attribute to toggle flag at.</param>
    /// <param name="flagToToggle">Flag to be toggle.</param>
    /// <returns>The changed attribute.</returns>
    public static FileAttributes ToggleFlag(this FileAttributes attribute,
      FileAttributes flagToToggle)
    {
      attribute ^= flagToToggle;
      return attribute;
    }
  }
}
