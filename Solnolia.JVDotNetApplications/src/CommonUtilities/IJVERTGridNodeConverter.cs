using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.CommonUtilities
{
    /// <summary>
    /// Convert incoming node (Node type can be determinde 
    /// with attribute Type) to a node that can be used by JVSEditor
    /// </summary>
    [Guid("AE57B8FB-4CB7-4733-B665-1BB78511945C")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJVERTGridNodeConverter
    {
        [DispId(1)]
        string Convert(string sNodeXml);    
    }
}
