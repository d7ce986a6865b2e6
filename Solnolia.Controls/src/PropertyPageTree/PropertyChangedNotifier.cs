/*
 * Shared by the pages of a settings dialog: a page reports each changed property here, and the
 * dialog hears it once notifications are allowed, that is after the pages have loaded their data.
 */
using System.ComponentModel;

namespace Solnolia.Controls.PropertyPageTree
{
    public class PropertyChangedNotifier : INotifyPropertyChanged
    {
        public bool NoficationAllowed { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (NoficationAllowed && PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
