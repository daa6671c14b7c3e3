/*
 * Declares a callback type that receives one Message and returns nothing.
 */
using Calabash.Serializer;

namespace GalriVia.Pipe
{
    public delegate void OnMessageHandler(Message message);
}
