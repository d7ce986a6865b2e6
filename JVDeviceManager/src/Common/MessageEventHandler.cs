/*
 * Defines the callback shape for handlers that receive a message event and its sender.
 */
namespace Common
{
    public delegate void MessageEventHandler(object source, MessageEventArgs args);
}
