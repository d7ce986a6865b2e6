using System.Runtime.InteropServices;
using Solnolia.Controls.GuiThread;

namespace Solnolia.JVDotNetApplications.AlarmService
{
    /// <summary>
    /// The interface the host calls on the alarm creator: the window of the loader, plus whether
    /// the active alarm file has unsaved changes and saving it. The GUID is made up here.
    /// </summary>
    [Guid("3B8E6F27-52C4-4E0A-9D1B-7A64C2E0F5D3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAlarmCreatorLoader : IWindowFormsLoader
    {
        bool IsModified();

        void SaveAlarmXmlFile();
    }
}
