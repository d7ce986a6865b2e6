using System.Xml;
using System.Windows.Forms;

namespace JVDeviceManager
{
    /// <summary>
    /// Der Dialoginhalt.
    /// 
    /// Eine von diesem abzuleitende Klasse ist für den tatsächlichen Inhalt eines Dialogs 
    /// zuständig. Im Dialog selbst werden einzig die Daten geladen und angzeigt. Änderungen 
    /// werden dabei direkt in diesem Objekt gespeichert.
    /// Import/ExportConfigFrom/ToXML dient dem Austausch der Daten als XML.
    /// Load/SaveConfigFrom/ToDevice ist zur direkten Konfiguration des Geräts.
    /// </summary>
    public class DialogData
    {
        private bool m_isModified;
        private bool m_mustReboot;

        public DialogData()
        {
            m_isModified = false;
            m_mustReboot = false;
            InitializeProperties();
        }

        public virtual void InitializeProperties()
        {

        }

        public virtual bool LoadConfigFromXML(XmlDocument configDoc)
        {
            return false;
        }

        public virtual bool LoadConfigFromDevice()
        {
            return false;
        }

        public virtual bool SaveConfigToDevice()
        {
            return false;
        }

        public virtual bool ImportConfigFromXML(XmlNode dataNode)
        {
            return false;
        }

        public virtual bool ExportConfigToXML(XmlTextWriter writer)
        {
            return false;
        }

        public virtual bool IsModified
        {
            get
            {
                return m_isModified;
            }
            set
            {
                m_isModified = value;
            }
        }

        public virtual bool MustReboot
        {
            get
            {
                return m_mustReboot;
            }
            set
            {
                m_mustReboot = value;
            }
        }
    }
}
