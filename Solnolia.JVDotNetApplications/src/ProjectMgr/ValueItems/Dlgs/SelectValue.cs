/*
 * Turns a ComboBox into a value picker. InitCombobox must be called first: it stores the project,
 * the allowed options and later the current value in the control's Tag, adds entries for the
 * allowed kinds and hooks two static handlers. On Leave, typed text is parsed into a value and
 * checked against the options. On DropDownClosed, the tag or resource entry opens its dialog. Both
 * handlers post SetComboboxValue through BeginInvoke, which adds the value if needed, selects it
 * and records it as the current value.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.Common.Components.Extensions;
using Solnolia.Common.Components.Reflection;
using Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses;
using Solnolia.JetComponentFactory.Managed;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems.Dlgs
{
    /// <summary>
    /// Toolcollection to select a value using a combobox!
    /// </summary>
    [ComVisible( false )]
    static internal class SelectValue
    {
        /// <summary>
        /// Per-control state kept in Control.Tag, so the shared static handlers can serve any
        /// number of combo boxes.
        /// </summary>
        private class SelectValueData
        {
            internal DataClasses.Project Project { get; set; }
            internal SelectValueOptions Options { get; set; }
            internal ValueItem CurrentValue { get; set; }
        }

        #region Methods
        private static TagValue ShowSelectCommTagDlg( TagValue oldTag, DataClasses.Project project )
        {
            // Without a passed project the active project is used; if there is none, no dialog is
            // shown.
            if( project == null )
            {
                project = JvSingletonHandler.GetActiveProject( );
                if( project == null )
                    return null;
            }

            var commTagDlg = new DlgSelectCommunicationServiceTag { Project = project };
            // Preselects the tag that was current before, using its value text.
            if( oldTag != null && oldTag.Value != null )
                commTagDlg.SelectedTagSource = oldTag.Value.ToString( );

            if( commTagDlg.ShowDialog( ) != DialogResult.OK )
                return null;

            return TagValue.Create( jvTag: commTagDlg.SelectedTag, project: project );
        }

        /// <summary>
        /// Wraps the given text into a resource value so the dialog opens with it preselected.
        /// </summary>
        public static ResourceValue SelectResource( string selectedValue, ObjectPool objectPool )
        {
            return ShowSelectResourceDlg( oldResource: ResourceValue.Create( selectedValue ), objectPool: objectPool );
        }

        internal static ResourceValue ShowSelectResourceDlg( ResourceValue oldResource, ObjectPool objectPool )
        {
            var resourceDlg = new DlgSelectResourceFromActiveLanguage { SelectedResource = oldResource, ObjectPool = objectPool };
            DialogResult result = resourceDlg.ShowDialog( );
            // Cancelling the dialog yields null.
            return result != DialogResult.OK ? null : resourceDlg.SelectedResource;
        }
        #endregion

        #region Handout
        /// <summary>
        /// Each of these readers falls back to null or None when the control was not set up by
        /// InitCombobox.
        /// </summary>
        private static DataClasses.Project GetProject( Control control )
        {
            if( control == null )
                return null;

            var data = control.Tag as SelectValueData;
            return ( data == null ) ? null : data.Project;
        }

        private static SelectValueOptions GetOptions( Control control )
        {
            if( control == null )
                return SelectValueOptions.None;

            var data = control.Tag as SelectValueData;
            return ( data == null ) ? SelectValueOptions.None : data.Options;
        }

        private static ValueItem GetCurrentValue( Control control )
        {
            if( control == null )
                return null;

            var data = control.Tag as SelectValueData;
            return ( data == null ) ? null : data.CurrentValue;
        }

        /// <summary>Inits the combobox the select values! Also init project</summary>
        internal static void InitCombobox( ComboBox comboBox, DataClasses.Project project, SelectValueOptions options = SelectValueOptions.All )
        {
            if( options == SelectValueOptions.None )
                throw new ArgumentNullException( paramName: "Combobox Options" );

            if( comboBox == null )
                throw new ArgumentNullException( paramName: "Combobox object" );

            if( options.HasFlag( SelectValueOptions.Tag ) && project == null )
                throw new ArgumentNullException( paramName: "if ComboBoxOptions.Tag is included, Project cannot be NULL!" );


            // Replaces anything held in Tag before, and starts with no current value.
            comboBox.Tag = new SelectValueData { Project = project, Options = options };

            // The command entries are plain strings; DropDownClosed recognises them by comparing
            // their text with the same resources.
            if ( options.HasFlag(SelectValueOptions.Tag))
                comboBox.Items.Add( Properties.Resources.SelectValue_SelectCommServiceTag );

            if ( options.HasFlag(SelectValueOptions.Resource))
                comboBox.Items.Add( Properties.Resources.SelectValue_SelectResource );

            // Adds one dynamic value per ActiveEventDynamic member, passed through SkipDefault.
            if ( options.HasFlag(SelectValueOptions.AlarmValues))
            {
                ( from val in Enum.GetValues( typeof( ActiveEventDynamic ) ).Cast<ActiveEventDynamic>( ) select DynamicValue.CreateActiveEventDynamic( val ) ).SkipDefault( )
                                                                                                              .Execute( value => comboBox.Items.Add( value ) );
            }

            // The handlers are static and read all their state from the sender's Tag.
            comboBox.DropDownClosed += ComboBoxDropDownClosed;
            comboBox.Leave += ComboBoxLeave;
        }

        private static void ComboBoxLeave( object sender, EventArgs e )
        {
            var comboBox = sender as ComboBox;
            if( comboBox == null )
                return;

            // A picked list value is handled in the DropDownClosed handler.
            if( comboBox.SelectedItem is ValueItem ) // will be handled in the dropdownclosed event
                return;
            
            if( string.IsNullOrWhiteSpace( comboBox.Text ) )
                return;

            var value = ValueItem.Create( comboBox.Text, GetProject( comboBox ) );
            if ( value == null )
                return;

            // Posting the set through BeginInvoke lets it run after the Leave event has finished.
            if ( ControlHasOption( comboBox, value ) )
                comboBox.BeginInvoke( new Action<ComboBox,ValueItem>(SetComboboxValue), comboBox, value );
            else
            {
                // A value of a kind the options don't allow is reported, then the selection and
                // text are cleared.
                ShowMessageBoxValueTypeNotAllowed( comboBox, value );
                comboBox.SelectedItem = null;
                comboBox.Text = null;
            }
        }

        private static void ShowMessageBoxValueTypeNotAllowed( Control combobox, ValueItem newValue )
        {
            var messageText = new System.Text.StringBuilder();
            messageText.Append( newValue.DisplayName );
            messageText.AppendLine(" values are not allowed");
            messageText.AppendLine("Allowed valuetypes are:");
            var options = GetOptions( combobox );
            // Lists every enum member other than None whose bits are all set in the options. A
            // combined member such as All appears only when all of its bits are set.
            foreach (string option in  Enum.GetValues(typeof(SelectValueOptions)).OfType<SelectValueOptions>().Where( enumVal => enumVal != SelectValueOptions.None ).Where( enumVal=> options.HasFlag(enumVal) ).Select( enumVal => ( enumVal).ToDescription( ) ) )
            {
                messageText.Append( "    " );
                messageText.AppendLine( option );
            }
            MessageBox.Show( messageText.ToString( ), "Attention!" );
        }

        private static bool ControlHasOption( Control combobox, ValueItem newValue )
        {
            if( combobox == null )
                return false;

            if( newValue == null )
                return false;

            SelectValueOptions options = GetOptions( combobox );
            // Maps the runtime value type to its option flag. A value of any other type is
            // refused.
            if( newValue is TagValue && options.HasFlag( SelectValueOptions.Tag ) ) return true;
            if( newValue is ResourceValue && options.HasFlag( SelectValueOptions.Resource ) ) return true;
            if( newValue is NumericValue && options.HasFlag( SelectValueOptions.Numeric ) ) return true;
            if (newValue is DynamicValue && options.HasFlag(SelectValueOptions.AlarmValues)) return true;
            if( newValue is StringValue && options.HasFlag( SelectValueOptions.String ) ) return true;
            return false;
        }

        private static void ComboBoxDropDownClosed( object sender, EventArgs e )
        {
            var comboBox = sender as ComboBox;
            if( comboBox == null )
                return;

            if( comboBox.SelectedItem == null )
                return;

            // A picked ValueItem becomes the current value right away; the command strings are not
            // ValueItems.
            var selectData = comboBox.Tag as SelectValueData;
            if( selectData != null && comboBox.SelectedItem is ValueItem )
                selectData.CurrentValue = (ValueItem)comboBox.SelectedItem;

            ValueItem newValue = null;
            // Command entries are matched by text, and each dialog opens with the current value of
            // the matching kind preselected.
            if( Properties.Resources.SelectValue_SelectCommServiceTag.Equals( comboBox.SelectedItem.ToString( ) ) )
                newValue = ShowSelectCommTagDlg( oldTag: GetCurrentValue( comboBox ) as TagValue, project: GetProject( comboBox ) );
            else if( Properties.Resources.SelectValue_SelectResource.Equals( comboBox.SelectedItem.ToString( ) ) )
                newValue = ShowSelectResourceDlg( oldResource: GetCurrentValue( comboBox ) as ResourceValue, objectPool: GetProject( comboBox ).ObjectPool );

            // This is also reached when a plain value was picked: the selection stays as chosen
            // and its current value is already recorded.
            if ( newValue == null )
            {
                Trace.WriteLine( "No value was selected in the dialog!" );
                return;
            }

            comboBox.BeginInvoke( new Action<ComboBox,ValueItem>(SetComboboxValue), comboBox, newValue );
        }

        internal static void SetComboboxValue( ComboBox combobox, ValueItem value )
        {
            if( combobox == null )
                return;

            if( value == null )
                return;

            // Items are matched by their display text, so the same value is never added twice.
            if (!combobox.Items.OfType<Object>().Any(item => item.ToString().Equals(value.ToString())))
                combobox.Items.Add(value);
            combobox.SelectedItem = value;
            // Recording the value lets the next dialog open with it preselected.
            var data = combobox.Tag as SelectValueData;
            if( data != null )
                data.CurrentValue = value;
        }
        #endregion
    }
}
