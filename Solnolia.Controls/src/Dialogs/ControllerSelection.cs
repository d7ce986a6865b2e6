/*
 * Wraps one controller as a checkable row for selection lists: a null Controller stands for any
 * controller and is shown as "Any", and Selected starts false until a dialog sets it.
 */
using System.Windows.Forms;
using Solnolia.Common.JetViewSystem.Hardware;
using System.Drawing;

namespace Solnolia.Controls.Dialogs
{
    public class ControllerSelection
	{
        public JVControllerData Controller { get; set; }
		public bool Selected			{get;set;}
        public Bitmap Icon { get { return Properties.Resources.Controller; } }
        public string Name
        {
            get
            {
                if (Controller == null)
                    return "Any";
                return Controller.ControllerName; 
            }
        }

        public ControllerSelection()
        {
            Selected = false;
        }
	}

}
