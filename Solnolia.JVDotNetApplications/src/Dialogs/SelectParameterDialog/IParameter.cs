/*
 * Contract for a dialog parameter that loads itself from XML and reports its value, its type and
 * its preferred size.
 */
using System;
using System.Xml.Linq;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs.SelectParameterDialog
{
    [ComVisible(false)]
    public interface IParameter
    {
        string Description { set; }

        object Value { get; set; }
        
        Type ParameterType { get; }

        bool CreateFromXml(XElement parent);

        Size PreferedSize { get; }
    }
}
