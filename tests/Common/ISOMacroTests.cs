/*
 * Tests that ISOMacro reads macro commands from XML with the ISO 11783-6 L3 2004 platform
 * templates. The templates supply command names and parameter names. A save and reload gives the
 * same text, and a command id without a template keeps its ids but gets no parameters.
 */
using System.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro;
using Xunit;

namespace Solnolia.Tests.Common
{
  public class ISOMacroTests
  {
    [Fact]
    public void Macro_commands_take_names_and_parameters_from_the_platform_templates_and_save_back()
    {
      var doc = new XmlDocument();
      doc.LoadXml("<Macro><Commands>" +
        "<Command id='160' subid='1'><Params><Param>12</Param><Param>0</Param></Params></Command>" +
        "<Command id='168' subid='1'><Params><Param>7</Param></Params></Command>" +
        "</Commands></Macro>");
      var macro = new ISOMacro(doc.DocumentElement, PlatformType.pfISO_11783_6_L3_2004);
      Assert.Equal("HideShowObject(Object=12, Visibility=0)", macro.ListCommands[0].ToString());
      // The XML gives command 168 only one Param, yet the text shows Value=0, so the template
      // supplies the missing parameter.
      Assert.Equal("ChangeNumericValue(Object=7, Value=0)", macro.ListCommands[1].ToString());

      var saved = new XmlDocument();
      saved.LoadXml("<Macro />");
      macro.Save(saved.DocumentElement);
      // Saved parameters carry Name and Type attributes; Value is saved with the integer code of
      // ParamType.Integer.
      Assert.Equal(((int)ISOCommandParam.ParamType.Integer).ToString(), saved.SelectSingleNode("//Command[@id='168']/Params/Param[@Name='Value']/@Type").Value);

      var reloaded = new ISOMacro(saved.DocumentElement, PlatformType.pfISO_11783_6_L3_2004);
      Assert.Equal(macro.ListCommands[0].ToString(), reloaded.ListCommands[0].ToString());
      Assert.Equal(macro.ListCommands[1].ToString(), reloaded.ListCommands[1].ToString());
    }

    [Fact]
    public void A_command_without_a_template_keeps_its_ids_but_gets_no_parameters()
    {
      var doc = new XmlDocument();
      doc.LoadXml("<Macro><Commands><Command id='999' subid='1'><Params><Param>1</Param></Params></Command></Commands></Macro>");
      // Id 999 has no template for this platform.
      ISOCommand command = new ISOMacro(doc.DocumentElement, PlatformType.pfISO_11783_6_L3_2004).ListCommands[0];
      Assert.Equal(999, command.ID);
      Assert.Null(command.Name);
      Assert.Empty(command.ListCommandParams);
    }
  }
}
