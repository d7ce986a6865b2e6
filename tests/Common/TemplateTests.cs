/*
 * Reads the templates for the ISO 11783-6 L3 platform, its display and the Ethernet communication
 * service through their managers. It checks what they yield: enabled features, a command with an
 * enum parameter, mask rules, event parameters, display settings and the service's relative file
 * name.
 */
using System.Linq;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.Common.JetViewSystem.Hardware;
using Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.Jet32DotNet;
using Xunit;

namespace Solnolia.Tests.Common
{
  public class TemplateTests
  {
    [Fact]
    public void Platform_display_and_comm_service_templates_are_read_from_the_templates_folder()
    {
      JVPlatformTemplate platform = JVPlatformMgr.GetPlatformTemplate(PlatformType.pfISO_11783_6_L3_2004);
      // Assert.Same demands the very instance GetPlatformTemplate returned, not merely an equal
      // one.
      Assert.Same(platform, JVPlatformMgr.DefaultTemplate);
      Assert.True(JVPlatformMgr.IsEnabled(PlatformType.pfISO_11783_6_L3_2004, "CommServices/Feature[@Name='CanUseAnyController']"));
      Assert.False(platform.IsUserManagementEnabled());
      Assert.True(platform.IsCommServiceEnabled("Jet32STX"));

      ISOCommandTemplate command;
      Assert.True(platform.GetCommandTemplate(160, 1, out command));
      Assert.Equal("HideShowObject", command.ToString());
      // Params[1] is the command's second parameter; its enum choices come as one string of
      // Name=Value pairs separated by \n.
      Assert.Equal(ISOCommandParam.ParamType.Enum, command.Params[1].Type);
      Assert.Equal("Hide=0\nShow=1", command.Params[1].EnumList);

      MaskInfo workingSet;
      Assert.True(platform.TryGetMaskInfo(MaskType.WorkingSet, out workingSet));
      Assert.True(workingSet.MustExist && workingSet.IsUnique);
      // A mask type the platform template does not list makes TryGetMaskInfo return false rather
      // than throw.
      Assert.False(platform.TryGetMaskInfo(MaskType.KeyGroup, out workingSet));
      Assert.Equal("Value", JVPlatformMgr.GetEventParamter(PlatformType.pfISO_11783_6_L3_2004, 2));
      // Index 1 names no event parameter and gives an empty string, not null.
      Assert.Equal(string.Empty, platform.GetEventParamter(1));

      // Single() also asserts that exactly one display is available for this platform when false
      // is passed.
      JVDisplayTemplate display = JVDisplayTemplates.GetAvailableDisplays(PlatformType.pfISO_11783_6_L3_2004, false).Single();
      Assert.Equal(PlatformType.pfISO_11783_6_L3_2004, display.DefaultPlatform);
      Assert.Equal(1, display.KeyboardLayoutID);
      Assert.Equal(ResXML.GENERIC_DISPLAY_SERVICEID, display.ServiceID_RelativePath);

      JVCommServiceTemplate service;
      Assert.True(JVCommServiceTemplates.GetCommunicationServiceTemplate(Jet32.JET32INTERFACEDotNet.INTERFACE_ETHERNET, out service));
      Assert.Equal("Jet32STX" + System.IO.Path.DirectorySeparatorChar + "Jet32STX.xml", service.RelativeFileName);
      // The serial interface has no service template, so the lookup returns false.
      Assert.False(JVCommServiceTemplates.GetCommunicationServiceTemplate(Jet32.JET32INTERFACEDotNet.INTERFACE_SERIAL, out service));
    }
  }
}
