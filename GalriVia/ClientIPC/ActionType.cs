/*
 * Lists the message kinds passed between client and server; client requests take the values 0 to
 * 4, and server responses or notifications take 5 to 9.
 */
using Calabash.Serializer;

namespace GalriVia.ClientIPC
{
    public enum ActionType
    {
        CLIENT_REGISTER_REQUEST,
        CLIENT_REG_UPDATE_REQUEST,
        CLIENT_UNREGISTER_REQUEST,
        CLIENT_ON_HOTKEY_PRESSED_RESPONSE,
        CLIENT_HEARTBEAT_REQUEST,
        /// <summary>
        /// The server members start at 5 because the values are implicit and follow the five client
        /// members.
        /// </summary>
        SERVER_REGISTER_RESPONSE,
        SERVER_REG_UPDATE_RESPONSE,
        SERVER_UNREGISTER_RESPONSE,
        SERVER_ON_HOTKEY_PRESSED_NOTIFY,
        SERVER_HEARTBEAT_RESPONSE
    }
}
