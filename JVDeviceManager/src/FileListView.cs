/*
 * Provides a list view for the file dialog that shows names with small icons and activates items
 * with two clicks. ResetImageList rebuilds a 16 by 16 image list from seven icons embedded in the
 * assembly, whose positions the ICO_ constants name, and returns the index where further icons may
 * be appended. While the list has focus, the rotary encoder OK action is turned into an Enter key
 * press.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

namespace JVDeviceManager
{
    public class FileListView : JVListView
    {
        #region private properties
        #endregion

        #region public properties
        /// <summary>
        /// Each value is the position of an icon added by ResetImageList, so the order of the Add
        /// calls there must stay in step with these constants.
        /// </summary>
        public const int ICO_FILE = 0;
        public const int ICO_DIR = 1;
        public const int ICO_NETWORKDIR = 2;
        public const int ICO_STORAGE = 3;
        public const int ICO_FOLDERSEARCH = 4;
        public const int ICO_FOLDERUP = 5;
        public const int ICO_FOLDERNEW = 6;
        #endregion

        public FileListView() : base()
        {
            this.Activation = ItemActivation.TwoClick;
        }

        /// <summary>
        /// Clears the old list's images and builds a fresh one. It returns 7, the count of built-in
        /// icons, which SelectDirectory uses as the first index for the shell icons it appends. A
        /// load failure is shown in a message box, and the partly filled list is still installed.
        /// </summary>
        public int ResetImageList()
        {
            if (SmallImageList != null)
            {
                SmallImageList.Images.Clear();
            }
            ImageList imgList = new ImageList();
            imgList.Images.Clear();
            imgList.ImageSize = new Size(16, 16);
            try
            {
                imgList.Images.Add(GetIcon("File"));
                imgList.Images.Add(GetIcon("Directory"));
                imgList.Images.Add(GetIcon("NetworkDirectory"));
                imgList.Images.Add(GetIcon("Storage"));
                imgList.Images.Add(GetIcon("FolderSearch"));
                imgList.Images.Add(GetIcon("FolderUp"));
                imgList.Images.Add(GetIcon("FolderNew"));
            }
            catch(Exception ex)
            {
                JVMessageBox.Show(ex.Message);
            }
            SmallImageList = imgList;
            return 7;
        }

        /// <summary>
        /// Resource names follow the pattern assembly name + ".FileOpenSave.Icons." + name +
        /// ".ico". An icon that cannot be loaded falls back to File.ico, and if that fails too, the
        /// exception reaches the caller.
        /// </summary>
        private Icon GetIcon(string IconName)
        {
            string iconstring = Assembly.GetExecutingAssembly().GetName().Name + ".FileOpenSave.Icons." + IconName + ".ico";
            Icon icon = null;
            try
            {
                icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(iconstring), 16, 16);
            }
            catch(Exception)
            {
                iconstring = Assembly.GetExecutingAssembly().GetName().Name + ".FileOpenSave.Icons.File.ico";
                icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(iconstring), 16, 16);
            }
            return icon;
        }

        protected override bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
        {
            switch (e.Action)
            {
                case RotaryEncoderManager.action.OK:
                    // The key press is sent only if the list already had focus; in every case the
                    // OK action is reported handled and never reaches the base class.
                    if (e.OldState != RotaryEncoderManager.state.NotFocused)
                    {
                        RotaryEncoderManager.keybd_event(VK_Code.VK_RETURN, 0, 4, 0);
                        RotaryEncoderManager.keybd_event(VK_Code.VK_RETURN, 0, 6, 0);
                    }
                    return true;
                default:
                    return base.processRotaryEncoder(sender, e);
            }
        }
    }
}
