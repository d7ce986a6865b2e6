/*
 * Typed access to the part's resources (Resources.resx): the images, the colour-mapping texts and the
 * ISO 639-1 language list.
 */
using System.Drawing;
using System.Resources;

namespace Solnolia.Controls.Properties
{
  /// <summary>
  /// No value is cached here: every property read asks the ResourceManager again, looking the
  /// resource up under the current UI culture and falling back to the neutral resources.
  /// </summary>
  internal static class Resources
  {
    /// <summary>
    /// The base name must match the embedded resources of this assembly; if it does not, the
    /// lookups throw MissingManifestResourceException.
    /// </summary>
    private static readonly ResourceManager Manager = new ResourceManager("Solnolia.Controls.Properties.Resources", typeof(Resources).Assembly);

    /// <summary>
    /// Each property name is also the key it looks up, so renaming a key in Resources.resx breaks
    /// its property. A missing key gives null, and the cast throws if the stored object is not a
    /// Bitmap.
    /// </summary>
    internal static Bitmap openfolder16 { get { return (Bitmap) Manager.GetObject("openfolder16"); } }
    internal static Bitmap closedfolder16 { get { return (Bitmap) Manager.GetObject("closedfolder16"); } }
    internal static Bitmap numvar { get { return (Bitmap) Manager.GetObject("numvar"); } }
    internal static Bitmap stringvar { get { return (Bitmap) Manager.GetObject("stringvar"); } }
    internal static Bitmap CommunicationService { get { return (Bitmap) Manager.GetObject("CommunicationService"); } }
    internal static Bitmap tag { get { return (Bitmap) Manager.GetObject("tag"); } }
    internal static Bitmap Controller { get { return (Bitmap) Manager.GetObject("Controller"); } }
    internal static Bitmap BlackArrowUp { get { return (Bitmap) Manager.GetObject("BlackArrowUp"); } }
    internal static Bitmap BlackArrowDown { get { return (Bitmap) Manager.GetObject("BlackArrowDown"); } }
    internal static Bitmap EditCut { get { return (Bitmap) Manager.GetObject("EditCut"); } }
    internal static Bitmap EditCopy { get { return (Bitmap) Manager.GetObject("EditCopy"); } }
    internal static Bitmap EditPaste { get { return (Bitmap) Manager.GetObject("EditPaste"); } }
    internal static Bitmap EditDelete { get { return (Bitmap) Manager.GetObject("EditDelete"); } }
    internal static Bitmap MessageCritical12x12 { get { return (Bitmap) Manager.GetObject("MessageCritical12x12"); } }
    internal static Bitmap MessageWarning12x12 { get { return (Bitmap) Manager.GetObject("MessageWarning12x12"); } }
    internal static Bitmap MessageInformation12x12 { get { return (Bitmap) Manager.GetObject("MessageInformation12x12"); } }
    internal static Bitmap NoDisplayImage { get { return (Bitmap) Manager.GetObject("NoDisplayImage"); } }
    /// <summary>
    /// Text resources go through GetString, which throws if the stored object is not a string and
    /// gives null for a missing key.
    /// </summary>
    internal static string ISO639_1_Languages { get { return Manager.GetString("ISO639_1_Languages"); } }
    /// <summary>
    /// The keys are used exactly as they are spelt in Resources.resx, so a property name must keep
    /// that spelling.
    /// </summary>
    internal static string DlgColoMappingText256To16 { get { return Manager.GetString("DlgColoMappingText256To16"); } }
    internal static string DlgColoMappingText256To2 { get { return Manager.GetString("DlgColoMappingText256To2"); } }
  }
}
