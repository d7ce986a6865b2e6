/*
 * Holds the ordered commands of one macro for a given platform. The constructor loads every
 * Commands/Command child through ISOCommand.CreateFromMacroCode. Save writes the commands back in
 * the same order under a new Commands element, using the same element names that Load reads.
 */
using System.Collections.Generic;
using System.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro
{
    public class ISOMacro
    {
        private PlatformType _platformType;
        private List<ISOCommand> _listCommands = new List<ISOCommand>();

        public ISOMacro(XmlNode nodeMacro, PlatformType platformType)
        {
            _platformType = platformType;
            Load(nodeMacro);
        }

        private void Load(XmlNode nodeMacro)
        {
            // A null node gives a macro with no commands instead of an exception.
            if (nodeMacro == null)
                return;

            XmlNodeList cmdNodes = nodeMacro.SelectNodes("Commands/Command");
            
            foreach (XmlNode cmdNode in cmdNodes)
            {
                ISOCommand isoCmd = ISOCommand.CreateFromMacroCode(cmdNode, _platformType);
                _listCommands.Add(isoCmd);
            }
        }

        public void Save(XmlNode nodeMacro)
        {
            XmlDocument doc = nodeMacro.OwnerDocument;
            // Save always adds a new Commands element, so saving twice into the same node leaves
            // two of them.
            XmlNode nodeCmds = doc.CreateElement("Commands");
            
            nodeMacro.AppendChild(nodeCmds);

            foreach (ISOCommand cmd in _listCommands)
            {
                XmlNode nodeCmd = doc.CreateElement("Command");
                nodeCmds.AppendChild(nodeCmd);
                
                cmd.SaveToXML(nodeCmd);
            }
        }

        public void CreateNewCommandFromTemplate(ISOCommand cmdTemplate)
        {
        }

        // Properties
        public PlatformType PlatformType
        {
            get { return _platformType; }
        }

        public List<ISOCommand> ListCommands
        {
            get { return _listCommands; }
        }
    }
}
