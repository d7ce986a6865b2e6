/*
 * Describes one command a platform offers, read from a template XML node: id, subid, name, subname
 * and an ordered list of parameter templates. Load must run before Params is used, because the
 * list is created only there. Each parameter gets a back reference to this template. ISOCommand
 * copies these fields and fresh parameters from it when it is built from a template.
 */
using System.Collections.Generic;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro
{
    public class ISOCommandTemplate
    {
        private int _ID;
        private int _SubID;
        private string _name;
        private string _subname;
        private PlatformType _platformType;
        private List<ISOCommandTemplateParam> _params;

        public ISOCommandTemplate(PlatformType platformType)
        {
            _platformType = platformType;
        }

        public void Load(XmlNode templateNode)
        {
            // Template nodes use upper-case "ID"/"SubID", unlike the lower-case names in macro
            // command nodes; -1 is passed as the parsing fallback.
            _ID  = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(templateNode, "ID"), -1);
            _SubID  = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(templateNode, "SubID"), -1);
            _name = XmlUtils.GetXmlNodeAttribute(templateNode, "Name");
            _subname = XmlUtils.GetXmlNodeAttribute(templateNode, "SubName");

            // A new list is made on each call, so loading twice replaces the parameters instead of
            // adding to them.
            _params = new List<ISOCommandTemplateParam>();
            XmlNodeList nodeParams = templateNode.SelectNodes("Parameters/Parameter");
            foreach (XmlNode nodeParam in nodeParams)
            {
                // Each parameter keeps a reference back to this template.
                ISOCommandTemplateParam param = new ISOCommandTemplateParam(this);
                param.Load(nodeParam);
                _params.Add(param);
            }
        }

        // ---------------------------------------------------------------
        // Properties
        // ---------------------------------------------------------------
        public int ID
        {
            get { return _ID; }
        }

        public int SubID
        {
            get { return _SubID; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string SubName
        {
            get { return _subname; }
        }

        public override string ToString()
        {
            // For example, name A with subname B gives "A.B"; with no subname, only "A".
            if (string.IsNullOrEmpty(_subname))
            {
                return _name;
            }
            return _name + "." + _subname;
        }

        public PlatformType PlatformType
        {
            get { return _platformType; }
        }

        public List<ISOCommandTemplateParam> Params
        {
            get { return _params; }
        }
    }
}
