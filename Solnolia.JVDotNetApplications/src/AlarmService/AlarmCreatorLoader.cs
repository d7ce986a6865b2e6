/*
 * Hosts the alarm editor as a borderless child window and reports whether the active alarm file
 * has unsaved changes, or saves it. OnInitialize creates the connector, OnCreateControl builds the
 * view on it, and OnDispose releases it. Every access to the connector happens under the inherited
 * _gate lock, so the interface calls see either a live connector or null. IsModified swallows
 * any exception and falls back to false; SaveAlarmXmlFile passes a failed save on to the caller.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.Controls.GuiThread;
using Solnolia.JVDotNetApplications.AlarmService.View_Classes;

namespace Solnolia.JVDotNetApplications.AlarmService {
	[ClassInterface(ClassInterfaceType.None)]  
	[Guid("D566FE93-F8B7-4900-A5C0-7431874B39AC")]  
	public class AlarmCreatorLoader : WindowFormsLoader, IAlarmCreatorLoader {
	    #region VariablesAndProperties

		private ASProjectMgrConnector AsProjectMgrConnector { get; set; }

        #endregion

		#region OnLoad
		protected override bool InitApplicationBaseForm(out IJVApplicationBaseForm form, string appText, ApplicationBaseFormTypes type) {
            // The appText and type arguments are ignored, so the title and the form type are
            // always the fixed values passed here.
            if (!base.InitApplicationBaseForm(out form, "Alarm Creator", ApplicationBaseFormTypes.CPPChildWindowForm))
				return false;

			form.GetWindowsForm().FormBorderStyle = FormBorderStyle.None;
			form.SendUnhandledShortcutsToParent = false;
			return true;
	    }

		protected override void OnInitialize() {
			base.OnInitialize();

			lock (this._gate) {
				AsProjectMgrConnector = new ASProjectMgrConnector();
			}
		}

	    protected override void OnDispose() {
			base.OnDispose();

			lock (this._gate) {
				if (AsProjectMgrConnector != null) {
					AsProjectMgrConnector.Dispose();
					AsProjectMgrConnector = null;
				}
			}
		}

		protected override Control OnCreateControl() {
			Control view;
		    lock (this._gate) {
				// Relies on OnInitialize having run first, since the connector is only created
				// there.
				AsProjectMgrConnector.View = new EventView(this.AsProjectMgrConnector, this);
				view = AsProjectMgrConnector.View;
			}
		    return view;
		}
		#endregion

		/// <summary>
		/// Returns false when there is no connector or no active file, or when reading the flag
		/// throws.
		/// </summary>
		public bool IsModified() {
			try {
				lock (_gate) {
					if (AsProjectMgrConnector != null && AsProjectMgrConnector.ActiveAlarmServiceFile != null)
						return AsProjectMgrConnector.ActiveAlarmServiceFile.Modified;
				}
			} catch (Exception) {
			}
			return false;
		}

		/// <summary>
		/// save the current File
		/// </summary>
		public void SaveAlarmXmlFile() {
			try {
				lock (_gate) {
					if (AsProjectMgrConnector != null && AsProjectMgrConnector.ActiveAlarmServiceFile != null)
						AsProjectMgrConnector.ActiveAlarmServiceFile.Save();

				}
			} catch (Exception) {
				throw;
			}
			return;
		}
	}
}
