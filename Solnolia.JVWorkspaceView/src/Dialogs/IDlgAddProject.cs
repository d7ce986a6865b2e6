namespace Solnolia.JVWorkspaceView.Dialogs
{
    using System.Windows.Forms;
    using Solnolia.Common.DataTypes.JetViewSystem;
    using Solnolia.Common.JetViewSystem.Display;

    /// <summary>
    /// Interface of a add project dialog
    /// </summary>
    internal interface IDlgAddProject
    {
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="owner">Parent window the dialog belongs to</param>
        /// <returns>DialogResult</returns>
        DialogResult ShowDialog(IWin32Window owner);
        /// <summary>
        /// Gets the path of the workspace.
        /// </summary>
        /// <value>The workspace path.</value>
        string WorkspacePath { get; }
        /// <summary>
        /// Gets the full path of the project including the project file name.
        /// </summary>
        string ProjectPath { get; }
        /// <summary>
        /// Gets or sets the display name of the project
        /// </summary>
        /// <value>The name of the display.</value>
        string DisplayName{get;set;}
        /// <summary>
        /// Gets the display template of the default project display file name.
        /// </summary>
        /// <value>The display template.</value>
        JVDisplayTemplate DisplayTemplate { get; }
        /// <summary>
        /// Gets the platform type of the project.
        /// </summary>
        /// <value>The type of the platform.</value>
        PlatformType PlatformType { get; }
        /// <summary>
        /// Gets a value indicating whether the project should be added to the current workspace.
        /// </summary>
        /// <value><c>true</c> if [add to current workspace]; otherwise, <c>false</c>.</value>
        bool AddToCurrentWorkspace { get; }
        /// <summary>
        /// Gets a value indicating whether to add and use an existing displayfile.
        /// </summary>
        /// <value><c>true</c> if [add existing]; otherwise, <c>false</c>.</value>
        bool AddExisting { get; }
    }
}
