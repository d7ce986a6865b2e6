/*
 * Represents one command of a macro: an id/subid pair, the name and subname taken from the
 * platform's command template, and an ordered list of parameter values. Instances come only from
 * the three static factories. CreateFromMacroCode reads id and subid from a Command XML node,
 * finds the matching template through JVPlatformMgr, copies that template's parameters, and then
 * overlays the node's Param texts by position. SaveToXML writes the reverse form: id and subid
 * attributes plus a Params list giving each parameter's name, numeric type and value.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro
{
    public class ISOCommand
    {
        private PlatformType _platformType;
        /// <summary>
        /// -1 marks a command without an id; IsEmpty treats any id of zero or below as empty.
        /// </summary>
        private int _ID = -1;
        private int _SubID = -1;
        private string _name;
        private string _subname;

        private List<ISOCommandParam> _listCommandParams = new List<ISOCommandParam>();

        /// <summary>
        /// Private, so commands are built only through the factory methods below.
        /// </summary>
        private ISOCommand(PlatformType platformType)
        {
            _platformType = platformType;
        }

        static public ISOCommand CreateFromMacroCode(XmlNode cmdNode, PlatformType platformType)
        {
            ISOCommand cmd = new ISOCommand(platformType);
            cmd.LoadCommandHeaderFromMacroCode(cmdNode);

            JVPlatformTemplate platformTemplate = JVPlatformMgr.GetPlatformTemplate(platformType);

            // When no platform template or no matching command template is found, the command
            // keeps its ids but gets no name and no parameters, and the node's Param values are
            // not read.
            if (platformTemplate != null)
            {
                ISOCommandTemplate cmdTemplate = null;
                if (platformTemplate.GetCommandTemplate(cmd._ID, cmd._SubID, out cmdTemplate))
                {
                    if (cmdTemplate != null)
                    {
                        cmd.FillFromCommandTemplate(cmdTemplate);
                        cmd.SetParamValues(cmdNode);
                    }
                }
            }
            return cmd;
        }

        static public ISOCommand CreateFromCommandTemplate(ISOCommandTemplate commandTemplate)
        {
            ISOCommand cmd = new ISOCommand(commandTemplate.PlatformType);
            cmd.FillFromCommandTemplate(commandTemplate);
            return cmd;
        }

        static public ISOCommand CreateEmptyCommand(PlatformType platformType)
        {
            return new ISOCommand(platformType);
        }

        public bool IsEmpty()
        {
            // Zero counts as empty as well as the -1 default, for example a node whose id reads as
            // 0.
            return (_ID <= 0);
        }

        private void FillFromCommandTemplate(ISOCommandTemplate cmdTemplate)
        {
            _ID = cmdTemplate.ID;
            _SubID = cmdTemplate.SubID;
            _name = cmdTemplate.Name;
            _subname = cmdTemplate.SubName;

            // Create parameters as copies of the template parameters
            if (_listCommandParams == null)
            {
                _listCommandParams = new List<ISOCommandParam>();
            }
            else
            {
                // The list is cleared before refilling, so assigning a template through the
                // ISOCommandTemplate setter replaces the old parameters instead of appending to
                // them.
                _listCommandParams.Clear();
            }
            
            foreach (ISOCommandTemplateParam cmdTemplateParam in cmdTemplate.Params)
            {
                // Each parameter is a new object that starts at the template default, so commands
                // made from the same template share no values.
                ISOCommandParam cmdParam = new ISOCommandParam();
                cmdParam.FillFromTemplateParam(cmdTemplateParam);
                _listCommandParams.Add(cmdParam);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", _name, ParamsToString());
        }

        private string ParamsToString()
        {
            string strParams = "";
            foreach (ISOCommandParam param in _listCommandParams)
            {
                // Every pair gets a ", " prefix and the leading separator is trimmed afterwards.
                // For example, A=1 and B=2 give "A=1, B=2", and ToString shows Name(A=1, B=2).
                strParams += string.Format(", {0}={1}", param.Name, param.Value);
            }
            // The trim also strips commas or spaces at the end of the last value.
            strParams = strParams.Trim(new char[]{',',' '});
            return strParams;
        }
        
        private void LoadCommandHeaderFromMacroCode(XmlNode cmdNode)
        {
            // Macro nodes use lower-case "id" and "subid", unlike the template's "ID"/"SubID"; -1
            // is passed as the parsing fallback.
            _ID    = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(cmdNode, "id"), -1);
            _SubID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(cmdNode, "subid"), -1);
        }

        private void SetParamValues(XmlNode cmdNode)
        {
            // Values are matched to parameters by position only; the Name and Type attributes that
            // SaveToXML writes on each Param are not read back here.
            XmlNodeList paramNodes = cmdNode.SelectNodes("Params/Param");
            List<string> listParamValues = new List<string>();
            foreach (XmlNode paramNode in paramNodes)
            {
                listParamValues.Add(paramNode.InnerText);
            }

            // Surplus XML values and surplus parameters are both ignored; a parameter without a
            // matching value keeps its template default.
            for (int i = 0; i < listParamValues.Count && i < _listCommandParams.Count; i++)
            {
                _listCommandParams[i].Value = listParamValues[i];
            }
        }

        public void SaveToXML(XmlNode nodeCommand)
        {
            XmlUtils.AddNodeAttribute(nodeCommand, "id", _ID.ToString());
            XmlUtils.AddNodeAttribute(nodeCommand, "subid", _SubID.ToString());
            
            XmlDocument doc = nodeCommand.OwnerDocument;
            XmlNode nodeParams = doc.CreateElement("Params");

            nodeCommand.AppendChild(nodeParams);
            
            foreach (ISOCommandParam param in _listCommandParams)
            {
                XmlNode nodeParam = doc.CreateElement("Param");
                nodeParams.AppendChild(nodeParam);

                XmlUtils.AddNodeAttribute(nodeParam, "Name", param.Name);
                // The type is written as the enum's integer, for example ParamType.String is
                // written as "13".
                XmlUtils.AddNodeAttribute(nodeParam, "Type", ((int)param.Type).ToString());

                nodeParam.InnerText = param.Value;
            }
        }

        // ---------------------------------------------------------------
        // Properties
        // ---------------------------------------------------------------
        public PlatformType PlatformType
        {
            get { return _platformType; }
        }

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

        /// <summary>
        /// Returns the live list, so callers that add or edit entries change this command directly.
        /// </summary>
        public List<ISOCommandParam> ListCommandParams
        {
            get { return _listCommandParams; }
        }

        public ISOCommandTemplate ISOCommandTemplate
        {
            // Looked up again on every read instead of being stored; the result stays null when
            // the platform has no template.
            get
            {
                ISOCommandTemplate cmdTemplate = null;
                JVPlatformTemplate platformTemplate = JVPlatformMgr.GetPlatformTemplate(_platformType);
                if (platformTemplate != null)
                {
                    platformTemplate.GetCommandTemplate(_ID, _SubID, out cmdTemplate);
                }
                return cmdTemplate;
            }
            // Setting this replaces id, subid, names and all parameters with fresh copies at their
            // template defaults, so the current values are lost.
            set { FillFromCommandTemplate(value); }
        }
    }
}
