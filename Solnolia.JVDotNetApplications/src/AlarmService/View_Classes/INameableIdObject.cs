namespace Solnolia.JVDotNetApplications.AlarmService.View_Classes
{
    /// <summary>
    /// An item that ConfigureList shows by its id and name.
    /// </summary>
    public interface INameableIdObject
    {
        uint Id { get; set; }

        string Name { get; set; }
    }
}
