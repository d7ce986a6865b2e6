/*
 * Stand-in for the IDE's native FTP client events interface (IFtpClientDotNetEventsNative, C++), which
 * 005's FtpClientDotNetEventsManagedWrapper holds as a pointer. The wrapper passes nothing on to it, so
 * the stand-in has no members.
 */
public struct IFtpClientDotNetEventsNative
{
}
