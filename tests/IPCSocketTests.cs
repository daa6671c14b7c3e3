using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GalriVia.ClientIPC;
using GalriVia.ClientIPC.PacketWrapper;
using GalriVia.IPC.PacketWrapper;
using HotkeyHub;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class IPCSocketTests
    {
        /// <summary>
        /// Binds port 0 so the system picks an unused port, then releases it for the hub or
        /// listener to bind.
        /// </summary>
        internal static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Skips messages with other actions, and gives null once 5 seconds pass with nothing
        /// matching.
        /// </summary>
        private static JObject NextWithAction(BlockingCollection<string> received, ActionType action)
        {
            string text;
            while (received.TryTake(out text, 5000))
            {
                JObject message = JObject.Parse(text);
                if (message.Value<int>("Action") == (int)action)
                {
                    return message;
                }
            }
            return null;
        }

        [Fact]
        public void ClientRegistersUpdatesIsNotifiedAndUnregistersAgainstTheHub()
        {
            int port = FreePort();
            HubServer hub = new HubServer();
            BlockingCollection<string> received = new BlockingCollection<string>();
            hub.OnMessage += received.Add;
            hub.Start(port);

            List<HotkeyRequestInfo> keys = new List<HotkeyRequestInfo>
            {
                new HotkeyRequestInfo("", 1, new List<int> { KeyCodeDefinitions.SYSKEY_LEFT_CTRL, 0x41 }, 0, IPCUtils.GetTimeStampMs()),
                new HotkeyRequestInfo("", 2, new List<int> { KeyCodeDefinitions.F5 }, 0, IPCUtils.GetTimeStampMs())
            };
            IPCSocket socket = new IPCSocket(IPAddress.Loopback, port, keys);
            List<string> tips = new List<string>();
            socket.ShowMessageTip = (title, msg) => tips.Add(msg);
            BlockingCollection<int> pressed = new BlockingCollection<int>();
            socket.OnHotkeyPressed = pressed.Add;

            Assert.True(socket.Connect());
            Assert.True(socket.RegisterHotkey());
            // The first register request goes out before the hub has assigned an id, so ClientId
            // is -1.
            Assert.Equal(-1, NextWithAction(received, ActionType.CLIENT_REGISTER_REQUEST).Value<int>("ClientId"));
            // Tokens are filled in when the hub answers, which can be after RegisterHotkey
            // returns, so the test waits for them. Each token is 32 characters.
            SpinWait.SpinUntil(() => keys.All(k => k.Token != ""), 5000);
            Assert.All(keys, k => Assert.Equal(32, k.Token.Length));

            // Updates carry the id the hub assigned, here 1.
            Assert.True(socket.UpdateHotkey(1, new List<int> { KeyCodeDefinitions.SYSKEY_LEFT_SHIFT, 0x42 }, 3));
            JObject update = NextWithAction(received, ActionType.CLIENT_REG_UPDATE_REQUEST);
            Assert.Equal(1, update.Value<int>("ClientId"));
            Assert.Equal(0x42, update["HotKeyInfoList"][0]["KeyList"][1].Value<int>());

            // Changing a key list in place and passing that same object sends the changed list.
            keys[1].KeyList.Add(0x43);
            Assert.True(socket.UpdateHotkey(keys[1]));
            update = NextWithAction(received, ActionType.CLIENT_REG_UPDATE_REQUEST);
            Assert.Equal(new[] { KeyCodeDefinitions.F5, 0x43 }, update["HotKeyInfoList"][0]["KeyList"].Values<int>());

            // Press returns how many clients were told. The client then answers with a pressed
            // response naming the same function.
            Assert.Equal(1, hub.Press(1));
            int functionId;
            Assert.True(pressed.TryTake(out functionId, 5000));
            Assert.Equal(1, functionId);
            Assert.Equal(1, NextWithAction(received, ActionType.CLIENT_ON_HOTKEY_PRESSED_RESPONSE).Value<int>("FunctionId"));

            Assert.True(socket.UnRegisterHotkey(2));
            Assert.NotNull(NextWithAction(received, ActionType.CLIENT_UNREGISTER_REQUEST));
            // After unregistering, function 2 reaches no client.
            Assert.Equal(0, hub.Press(2));

            Assert.True(socket.DisConnect());
            // A second DisConnect returns false and shows a tip instead of throwing.
            Assert.False(socket.DisConnect());
            Assert.Equal("连接已断开，请勿重复尝试！", tips.Last());
            hub.Stop();
        }

        [Fact]
        public void AnUnansweredUnregisterIsResentForThatHotkeyAlone()
        {
            // This listener accepts the connection but never answers, so no reply to the
            // unregister ever arrives.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            List<HotkeyRequestInfo> keys = new List<HotkeyRequestInfo>
            {
                new HotkeyRequestInfo("", 1, new List<int> { 0x41 }, 0, 0),
                new HotkeyRequestInfo("", 2, new List<int> { 0x42 }, 0, 0)
            };
            IPCSocket socket = new IPCSocket(IPAddress.Loopback, ((IPEndPoint)silent.LocalEndpoint).Port, keys);
            socket.ShowMessageTip = (title, msg) => { };
            Assert.True(socket.Connect());
            NetworkStream stream = silent.AcceptTcpClient().GetStream();
            stream.ReadTimeout = 10000;

            Assert.True(socket.UnRegisterHotkey(2));
            PacketParser parser = new PacketParser();
            byte[] buffer = new byte[4096];
            List<JObject> sent = new List<JObject>();
            // Reads until two packets arrive: the request and its resend. Both name only function
            // 2, so function 1 is not unregistered along with it.
            while (sent.Count < 2)
            {
                parser.PushData(buffer, stream.Read(buffer, 0, buffer.Length));
                PacketMessage packet;
                while ((packet = parser.TryParseMessage()) != null)
                {
                    sent.Add(JObject.Parse(Encoding.UTF8.GetString(packet.MsgContent)));
                }
            }
            Assert.All(sent, m => Assert.Equal(2, m["HotKeyInfoList"].Single().Value<int>("FunctionId")));
            socket.DisConnect();
            silent.Stop();
        }

        [Fact]
        public void ConnectWithoutAnAddressShowsTheTipAndFails()
        {
            // A null address makes Connect fail with exactly one tip, without throwing.
            IPCSocket socket = new IPCSocket(null, 1, null);
            List<string> tips = new List<string>();
            socket.ShowMessageTip = (title, msg) => tips.Add(msg);
            Assert.False(socket.Connect());
            Assert.Equal(new[] { "连接失败！" }, tips);
        }
    }
}
