/*
 * Fixed defaults for the network address, subnet mask, port and starting working directory.
 */
namespace JVDeviceManager
{
  class Globals
  {
    public const string IPAddress = "192.168.1.1";
    public const string NetworkMask = "255.255.255.0";
    public const long DefaultPort = 50000;
    public const string InitialWorkingDirectory = @"\";
  }
}
