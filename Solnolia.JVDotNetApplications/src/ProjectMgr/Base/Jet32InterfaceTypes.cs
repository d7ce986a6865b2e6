namespace Solnolia.JVDotNetApplications.Base
{
    /// <summary>
    /// The interface types of the controller connection; the names are those of the template
    /// folders under CommServices, the values those the compiler (008) gives them too.
    /// </summary>
    public enum Jet32InterfaceTypes
    {
        Jet32COM = 0,
        Jet32IP = 3,
        Jet32STX = 4,
        Unknown = 255
    }
}
