/*
 * Stand-in for the IDE (a native program that is not rebuilt here): the sinks it hands to the loaders of
 * its docked windows. Each prints the calls it gets.
 */
using Solnolia.JVDotNetWindows.MessageLogger;

namespace Solnolia.Host
{
  public class MessageLoggerSink : IMessageLoggerSink
  {
  }
}
