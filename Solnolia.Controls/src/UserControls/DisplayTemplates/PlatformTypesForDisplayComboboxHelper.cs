/*
 * Keeps a platform combo box in step with the selected display template. With no display it clears
 * and disables the controls. Otherwise it lists, sorted by name, every registered platform
 * template whose type the display supports. The combo box is left alone when its current selection
 * is still supported or when its items already match the new list, so the user's choice survives
 * repeated refreshes. Otherwise the box is refilled and the display's default platform is
 * preselected.
 */
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.Controls.UserControls;
using Solnolia.Controls.UserControls.DisplayTemplates;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Solnolia.Controls.UserControls.DisplayTemplates
{
    public class PlatformTypesForDisplayComboboxHelper
    {
        public static void RefreshPlatforms(JVDisplayTemplate display,
                                            ComboBox comboBoxPlatforms, Label labelPlatforms, Label labelSelectedDisplay)
        {
            if (display == null)
            {
                comboBoxPlatforms.Items.Clear();
                comboBoxPlatforms.Enabled = false;
                labelPlatforms.Enabled = false;
                labelSelectedDisplay.Text = "<none selected>";

                return;
            }

            labelSelectedDisplay.Text = display.Name;

            labelPlatforms.Enabled = true;

            List<PlatformType> actDisplayPlatformTypes = new List<PlatformType>(display.SupportedPlatformTypes);

            // A supported current selection ends the refresh here, even when the set of supported
            // platforms has changed.
            if (comboBoxPlatforms.SelectedItem != null)
            {
                //If the combobox already contains a platform that is supporeted we wont change the combobox
                JVPlatformTemplate selectedPlatform = JVPlatformMgr.FindPlatformTemplateByName(comboBoxPlatforms.SelectedItem.ToString());
                if (selectedPlatform != null && actDisplayPlatformTypes.Contains(selectedPlatform.PlatformType))
                {
                    return;
                }
            }

            List<String> toAddPlatformNames = new List<string>();
            
            foreach (JVPlatformTemplate actPlatform in JVPlatformMgr.Templates)
            {
                if (actDisplayPlatformTypes.Contains(actPlatform.PlatformType))
                {
                    toAddPlatformNames.Add(actPlatform.Name);
                }
            }

            // Sorting first gives the item-by-item comparison below and the refilled box one
            // order. For example, supported templates named Zeta and Alpha are listed as Alpha,
            // Zeta.
            toAddPlatformNames.Sort();

            //Check of the items to combobox should be added are the same ones that already be there, if no as on nothing to do.
            if (toAddPlatformNames.Count == comboBoxPlatforms.Items.Count)
            {
                Boolean bAllEqual = true;

                for (Int32 ii = 0; ii < toAddPlatformNames.Count; ii++)
                {
                    if (toAddPlatformNames[ii] != comboBoxPlatforms.Items[ii].ToString())
                    {
                        bAllEqual = false;
                        break;
                    }
                }

                if (bAllEqual)
                {
                    return;
                }
            }


            Int32 iIndexSelected = -1;
            comboBoxPlatforms.Items.Clear();

            foreach (String actPlatformName in toAddPlatformNames)
            {
                comboBoxPlatforms.Items.Add(actPlatformName);

                JVPlatformTemplate actPlatform = JVPlatformMgr.FindPlatformTemplateByName(actPlatformName);

                // If several templates share the default type, the last one in sorted order wins.
                // With no match, the first item is selected further down.
                if (actPlatform != null && actPlatform.PlatformType == display.DefaultPlatform)
                {
                    iIndexSelected = comboBoxPlatforms.Items.Count - 1;
                }
            }

            // A single choice leaves the box disabled because there is nothing to pick. An empty
            // list also leaves it disabled, with no selection.
            if (comboBoxPlatforms.Items.Count > 1)
            {
                comboBoxPlatforms.Enabled = true;
            }
            else
            {
                comboBoxPlatforms.Enabled = false;
            }

            if (iIndexSelected < 0)
            {
                iIndexSelected = 0;
            }

            if (comboBoxPlatforms.Items.Count > 0)
            {
                comboBoxPlatforms.SelectedIndex = iIndexSelected;
            }
        }
    }
}
