/*
 * Tests JVControllerData against the Jet32STX communication service template. InitNew fills a
 * controller from the template, and the interface and controller lists come from it. Save and Load
 * round-trip the edited settings through XML. When the OnCanUseAnyController handler allows any
 * controller, the controller type is forced to ANY_CONTROLLER_TCP and some properties are hidden
 * from the property grid. Loading a service type with no template throws an ApplicationException.
 */
using System.ComponentModel;
using System.Linq;
using System.Xml;
using Solnolia.Common.Components.Jet32Connection;
using Solnolia.Common.JetViewSystem.Hardware;
using Solnolia.Jet32DotNet;
using Xunit;

namespace Solnolia.Tests.Common
{
  public class JVControllerDataTests
  {
    [Fact]
    public void Controller_settings_list_interfaces_and_controllers_and_survive_save_and_load()
    {
      JVCommServiceTemplate service;
      Assert.True(JVCommServiceTemplates.GetCommunicationServiceTemplate("Jet32STX", out service));
      var data = new JVControllerData();
      data.InitNew(service, "PLC 1");

      var interfaces = data.GetValuesCollection("Jet32InterfaceColl").Cast<Jet32Interface>().Select(i => i.InterfaceName);
      // The interface list keeps this order: serial first, then UDP and TCP over Ethernet.
      Assert.Equal(new[] { "Serial", "Ethernet (UDP)", "Ethernet (TCP)" }, interfaces);
      Assert.Contains("Compact controller", data.GetValuesCollection("Jet32ControllerColl").Cast<Jet32Controller>().Select(c => c.ControllerName));
      // Right after InitNew the controller type is "Any controller (TCP)".
      Assert.Equal("Any controller (TCP)", data.ControllerTypeName);

      data.ControllerTypeName = "Compact controller";
      data.IP_Address = "127.0.0.2";
      data.PortSend = "5000";
      var doc = new XmlDocument();
      doc.LoadXml("<Properties />");
      data.Save(doc.DocumentElement);

      var loaded = new JVControllerData();
      loaded.Load(doc.DocumentElement);
      // After Load, the interface comes back as the Ethernet interface id.
      Assert.Equal(Jet32.JET32INTERFACEDotNet.INTERFACE_ETHERNET, loaded.InterfaceTypeID);
      Assert.Equal("Compact controller", loaded.ControllerTypeName);
      Assert.Equal("127.0.0.2", loaded.IP_Address);
      Assert.Equal("5000", loaded.PortSend);
      // The relative path is built with the platform's directory separator: folder Jet32STX, file
      // Jet32STX.xml.
      Assert.Equal("Jet32STX" + System.IO.Path.DirectorySeparatorChar + "Jet32STX.xml", loaded.ServiceID_RelativePath);
    }

    [Fact]
    public void A_new_controller_starts_with_the_template_values_after_another_is_saved()
    {
      JVCommServiceTemplate service;
      JVCommServiceTemplates.GetCommunicationServiceTemplate("Jet32STX", out service);
      var saved = new JVControllerData();
      saved.InitNew(service, "PLC 1");
      string templatePort = saved.PortSend;
      saved.PortSend = "52001";
      var doc = new XmlDocument();
      doc.LoadXml("<Properties />");
      saved.Save(doc.DocumentElement);

      var added = new JVControllerData();
      // The second controller still gets the template port, not "52001". Changing and saving one
      // controller therefore leaves the template unchanged.
      added.InitNew(service, "PLC 2");
      Assert.Equal(templatePort, added.PortSend);
    }

    [Fact]
    public void With_any_controller_allowed_the_controller_type_is_fixed_and_hidden_with_the_fields_ethernet_does_not_use()
    {
      JVCommServiceTemplate service;
      JVCommServiceTemplates.GetCommunicationServiceTemplate("Jet32STX", out service);
      var data = new JVControllerData();
      data.InitNew(service, "PLC 1");
      // Once the handler sets e.Result to true, choosing "Compact controller" still ends in
      // ANY_CONTROLLER_TCP.
      data.OnCanUseAnyController += (sender, e) => e.Result = true;

      data.ControllerTypeName = "Compact controller";
      Assert.Equal((int)Jet32.JET32CONTROLLERTYPEDotNet.ANY_CONTROLLER_TCP, data.ControllerType);
      // Only properties marked browsable are listed; the controller type and the fields that
      // Ethernet does not use are hidden.
      var shown = TypeDescriptor.GetProperties(data, new System.Attribute[] { BrowsableAttribute.Yes }).Cast<PropertyDescriptor>().Select(p => p.Name).ToList();
      Assert.DoesNotContain("ControllerTypeName", shown);
      Assert.DoesNotContain("Baudrate", shown);
      Assert.DoesNotContain("UseTCP", shown);
      Assert.Contains("IP_Address", shown);
      Assert.Contains("PortSend", shown);
    }

    [Fact]
    public void Loading_settings_of_an_unknown_service_type_fails()
    {
      var doc = new XmlDocument();
      // Jet32CAN has no template, so Load throws, and the message names the type.
      doc.LoadXml("<Properties><Property Name='Type' DISPID='ID_TYPE'><Value><![CDATA[Jet32CAN]]></Value></Property></Properties>");
      var error = Assert.Throws<System.ApplicationException>(() => new JVControllerData().Load(doc.DocumentElement));
      Assert.Contains("Jet32CAN", error.Message);
    }
  }
}
