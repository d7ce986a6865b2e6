/*
 * Connection interface kinds numbered implicitly from eSerial = 0 to eUDP = 9.
 */
namespace Solnolia.Common.DataTypes.Properties
{
    public enum InterfaceType
    {
        eSerial = 0,
        eJetWay,
        ePCPPLC,
        eJetIP,
        eJetSTX,
        eJetIPSOAP,
        eJetSTXSOAP,
        eJet32CAN,
        eTCP,
        eUDP
    }

}
