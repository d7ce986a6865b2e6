/*
 * Stand-in for the .NET wrapper of the native controller-connection library (jet32.dll), which
 * cannot be had here. It holds only the members the project calls: the names and ids of the
 * interfaces and controller types, and a connection test that reaches the controller over the
 * network. Ethernet connects over TCP (or UDP when asked) to the address and port of the
 * connection settings and succeeds only when something there answers; serial, USB and CAN ports
 * are not available on this machine and fail with an error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace Solnolia.Jet32DotNet
{
    public static class Jet32
    {
        /// <summary>
        /// Interface ids; the numbers are stored in project and template files (ID_INTERFACE_TYP).
        /// </summary>
        public enum JET32INTERFACEDotNet
        {
            INTERFACE_SERIAL = 0,
            INTERFACE_ETHERNET_UDP = 3,
            INTERFACE_ETHERNET = 4,
            INTERFACE_USB = 7,
            INTERFACE_CAN1 = 8,
            INTERFACE_CAN2 = 9,
            ID_TYP_UNKNOWN = 255
        }

        /// <summary>
        /// Controller type ids; 253 stands for any controller over UDP.
        /// </summary>
        public enum JET32CONTROLLERTYPEDotNet
        {
            ANY_CONTROLLER_TCP = 254
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CONNECTPARAMDotNet
        {
            public uint dwSize;
            public uint dwBaudrate;
            public uint dwTimeout;
            public int bForceOldProtocol;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct INTERFACEPARAMWDotNet
        {
            public uint dwStructSize;
            public CONNECTPARAMDotNet connectParam;
            public JET32INTERFACEDotNet jet32Interface;
            public int bUseTcpIp;
            public uint ulIPAddress;
            public ushort wPortAddress;
            public ushort wSendPortNo;
            public ushort wRecvPortNo;
            public ushort wTCPSendPortNo;
            public int nControllerType;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CONNECTINFODotNet
        {
            public uint dwSize;
            public uint idController;
        }

        private const uint ErrorInvalidIPAddress = 1;
        private const uint ErrorNoAnswer = 2;
        private const uint ErrorInterfaceNotAvailable = 3;
        private const uint ErrorInvalidHandle = 4;

        private static readonly Dictionary<uint, string> ErrorTexts = new Dictionary<uint, string>
        {
            { ErrorInvalidIPAddress, "Invalid IP address." },
            { ErrorNoAnswer, "The controller does not answer." },
            { ErrorInterfaceNotAvailable, "The interface is not available on this computer." },
            { ErrorInvalidHandle, "Invalid connection handle." }
        };

        private static readonly Dictionary<int, string> InterfaceNames = new Dictionary<int, string>
        {
            { (int)JET32INTERFACEDotNet.INTERFACE_SERIAL, "Serial" },
            { (int)JET32INTERFACEDotNet.INTERFACE_ETHERNET_UDP, "Ethernet (UDP)" },
            { (int)JET32INTERFACEDotNet.INTERFACE_ETHERNET, "Ethernet (TCP)" },
            { (int)JET32INTERFACEDotNet.INTERFACE_USB, "USB" },
            { (int)JET32INTERFACEDotNet.INTERFACE_CAN1, "CAN 1" },
            { (int)JET32INTERFACEDotNet.INTERFACE_CAN2, "CAN 2" }
        };

        private static readonly Dictionary<int, string> ControllerNames = new Dictionary<int, string>
        {
            { 1, "Compact controller" },
            { 2, "Modular controller" },
            { 3, "Display controller" },
            { 9, "Embedded controller" },
            { 253, "Any controller (UDP)" },
            { (int)JET32CONTROLLERTYPEDotNet.ANY_CONTROLLER_TCP, "Any controller (TCP)" }
        };

        private static readonly Dictionary<int, IDisposable> Connections = new Dictionary<int, IDisposable>();
        private static int _lastHandle;

        [ThreadStatic]
        private static uint _lastError;

        public static int Jet32GetInterfaceName(int interfaceType, StringBuilder name)
        {
            return GetName(InterfaceNames, interfaceType, name);
        }

        public static int Jet32GetControllerName(int controllerType, StringBuilder name)
        {
            return GetName(ControllerNames, controllerType, name);
        }

        /// <summary>
        /// Name of the controller that a connection reported; the format flag is not used here.
        /// </summary>
        public static int Jet32GetControllerNameExW(uint idController, StringBuilder name, int format)
        {
            return GetName(ControllerNames, (int)idController, name);
        }

        public static int Jet32GetInterfaceType(string name)
        {
            return FindId(InterfaceNames, name, (int)JET32INTERFACEDotNet.ID_TYP_UNKNOWN);
        }

        public static int Jet32GetControllerTypeId(string name)
        {
            return FindId(ControllerNames, name, (int)JET32CONTROLLERTYPEDotNet.ANY_CONTROLLER_TCP);
        }

        /// <summary>
        /// Converts a dotted IP address to the address number of the connection parameters.
        /// </summary>
        /// <returns>0 if the text is no IPv4 address</returns>
        public static int Jet32ConvertIPAddressW(string address, ref uint ipAddress)
        {
            IPAddress parsed;
            if (!IPAddress.TryParse(address, out parsed) || parsed.AddressFamily != AddressFamily.InterNetwork)
            {
                _lastError = ErrorInvalidIPAddress;
                return 0;
            }
            ipAddress = BitConverter.ToUInt32(parsed.GetAddressBytes(), 0);
            return 1;
        }

        /// <summary>
        /// Connects to the controller. Over TCP the connection must be accepted; over UDP a request
        /// must be answered within the timeout.
        /// </summary>
        /// <returns>0 on failure (see Jet32GetLastError), else nonzero with the handle and the controller id set</returns>
        public static int Jet32ConnectExW(ref INTERFACEPARAMWDotNet interfaceParam, ref int connectHandle, ref CONNECTINFODotNet connectInfo)
        {
            bool udp = interfaceParam.jet32Interface == JET32INTERFACEDotNet.INTERFACE_ETHERNET_UDP && interfaceParam.bUseTcpIp == 0;
            if (interfaceParam.jet32Interface != JET32INTERFACEDotNet.INTERFACE_ETHERNET && interfaceParam.jet32Interface != JET32INTERFACEDotNet.INTERFACE_ETHERNET_UDP)
            {
                _lastError = ErrorInterfaceNotAvailable;
                return 0;
            }

            var endPoint = new IPEndPoint(new IPAddress(BitConverter.GetBytes(interfaceParam.ulIPAddress)),
                udp ? interfaceParam.wSendPortNo : interfaceParam.wTCPSendPortNo);
            int timeout = interfaceParam.connectParam.dwTimeout > 0 ? (int)interfaceParam.connectParam.dwTimeout : 2000;
            IDisposable connection = udp ? ConnectUdp(endPoint, timeout) : ConnectTcp(endPoint, timeout);
            if (connection == null)
            {
                _lastError = ErrorNoAnswer;
                return 0;
            }

            lock (Connections)
            {
                connectHandle = ++_lastHandle;
                Connections.Add(connectHandle, connection);
            }
            connectInfo.idController = (uint)interfaceParam.nControllerType;
            return 1;
        }

        public static int Jet32Disconnect(int connectHandle)
        {
            IDisposable connection;
            lock (Connections)
            {
                if (!Connections.TryGetValue(connectHandle, out connection))
                {
                    _lastError = ErrorInvalidHandle;
                    return 0;
                }
                Connections.Remove(connectHandle);
            }
            connection.Dispose();
            return 1;
        }

        /// <summary>
        /// Code of the last error of this thread.
        /// </summary>
        public static uint Jet32GetLastError()
        {
            return _lastError;
        }

        public static int Jet32GetErrorDescriptionW(uint errorCode, StringBuilder description)
        {
            string text;
            if (!ErrorTexts.TryGetValue(errorCode, out text))
            {
                return 0;
            }
            description.Append(text);
            return 1;
        }

        private static IDisposable ConnectTcp(IPEndPoint endPoint, int timeout)
        {
            var client = new TcpClient();
            try
            {
                if (client.ConnectAsync(endPoint.Address, endPoint.Port).Wait(timeout) && client.Connected)
                {
                    return client;
                }
            }
            catch (AggregateException)
            {
            }
            client.Close();
            return null;
        }

        private static IDisposable ConnectUdp(IPEndPoint endPoint, int timeout)
        {
            var client = new UdpClient();
            try
            {
                client.Client.ReceiveTimeout = timeout;
                client.Connect(endPoint);
                client.Send(new byte[] { 0 }, 1);
                var remote = new IPEndPoint(IPAddress.Any, 0);
                client.Receive(ref remote);
                return client;
            }
            catch (SocketException)
            {
                client.Close();
                return null;
            }
        }

        private static int GetName(Dictionary<int, string> names, int id, StringBuilder name)
        {
            string text;
            if (!names.TryGetValue(id, out text))
            {
                return 0;
            }
            name.Append(text);
            return 1;
        }

        private static int FindId(Dictionary<int, string> names, string name, int unknown)
        {
            foreach (var pair in names.Where(pair => pair.Value == (name ?? string.Empty).Trim()))
            {
                return pair.Key;
            }
            return unknown;
        }
    }
}
