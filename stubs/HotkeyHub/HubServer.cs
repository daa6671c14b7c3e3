// Stand-in for the hotkey hub (ModuleMapping.Hot), the separate program that IPCSocket talks to.
// It listens on 127.0.0.1, reads the framed messages, answers register / update / unregister and
// heartbeat requests, and sends the pressed notice for a function to the clients that registered it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GalriVia.ClientIPC;
using GalriVia.ClientIPC.PacketWrapper;
using GalriVia.IPC.PacketWrapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HotkeyHub
{
    public class HubServer
    {
        private class Client
        {
            public int Id = -1;
            public NetworkStream Stream;
            public readonly HashSet<int> Functions = new HashSet<int>();
        }

        private readonly List<Client> clients = new List<Client>();
        private readonly object locker = new object();
        private TcpListener listener;
        private int nextClientId = 1;

        /// <summary>
        /// Raised with the text of each message after the hub has handled it.
        /// </summary>
        public event Action<string> OnMessage;

        public void Start(int port)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
            this.listener.Start();
            new Thread(this.AcceptLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            this.listener.Stop();
            lock (this.locker)
            {
                this.clients.ForEach(c => c.Stream.Close());
                this.clients.Clear();
            }
        }

        /// <summary>
        /// Sends the pressed notice for functionId to every client that registered it; returns how many.
        /// </summary>
        public int Press(int functionId)
        {
            List<Client> targets;
            lock (this.locker)
            {
                targets = this.clients.Where(c => c.Functions.Contains(functionId)).ToList();
            }
            foreach (Client client in targets)
            {
                Send(client, new OnHotkeyPressedMessage(ActionType.SERVER_ON_HOTKEY_PRESSED_NOTIFY, client.Id, functionId, "", IPCUtils.GetTimeStampMs()));
            }
            return targets.Count;
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient tcp = this.listener.AcceptTcpClient();
                    Client client = new Client { Stream = tcp.GetStream() };
                    lock (this.locker)
                    {
                        this.clients.Add(client);
                    }
                    new Thread(() => this.Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // the listener was stopped
            }
        }

        private void Serve(Client client)
        {
            PacketParser parser = new PacketParser();
            byte[] buffer = new byte[64 * 1024];
            try
            {
                int read;
                while ((read = client.Stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    parser.PushData(buffer, read);
                    PacketMessage packet;
                    while ((packet = parser.TryParseMessage()) != null)
                    {
                        string text = Encoding.UTF8.GetString(packet.MsgContent);
                        this.Handle(client, JObject.Parse(text));
                        this.OnMessage?.Invoke(text);
                    }
                }
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is ObjectDisposedException)
            {
            }
            lock (this.locker)
            {
                this.clients.Remove(client);
            }
        }

        private void Handle(Client client, JObject message)
        {
            ActionType action = (ActionType)message.Value<int>("Action");
            switch (action)
            {
                case ActionType.CLIENT_REGISTER_REQUEST:
                case ActionType.CLIENT_REG_UPDATE_REQUEST:
                case ActionType.CLIENT_UNREGISTER_REQUEST:
                    HotkeySettingRequsetMessage request = message.ToObject<HotkeySettingRequsetMessage>();
                    List<HotkeyResponseInfo> answers = new List<HotkeyResponseInfo>();
                    lock (this.locker)
                    {
                        if (client.Id == -1)
                        {
                            client.Id = this.nextClientId++;
                        }
                        foreach (HotkeyRequestInfo info in request.HotKeyInfoList ?? new List<HotkeyRequestInfo>())
                        {
                            if (action == ActionType.CLIENT_UNREGISTER_REQUEST)
                            {
                                client.Functions.Remove(info.FunctionId);
                            }
                            else
                            {
                                client.Functions.Add(info.FunctionId);
                            }
                            answers.Add(new HotkeyResponseInfo(info.FunctionId, Guid.NewGuid().ToString("N"), info.ColdTime, "OK", IPCUtils.GetTimeStampMs()));
                        }
                    }
                    ActionType response = action == ActionType.CLIENT_REGISTER_REQUEST ? ActionType.SERVER_REGISTER_RESPONSE
                        : action == ActionType.CLIENT_REG_UPDATE_REQUEST ? ActionType.SERVER_REG_UPDATE_RESPONSE
                        : ActionType.SERVER_UNREGISTER_RESPONSE;
                    Send(client, new HotkeySettingResponseMessage(response, client.Id, answers, IPCUtils.GetTimeStampMs()));
                    break;
                case ActionType.CLIENT_HEARTBEAT_REQUEST:
                    Send(client, new HeartbeatMessage(ActionType.SERVER_HEARTBEAT_RESPONSE, client.Id, IPCUtils.GetTimeStampMs()));
                    break;
            }
        }

        private static void Send(Client client, object message)
        {
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message));
            byte[] raw = new PacketMessage(new PacketHead(0, body.Length), body).RawData;
            lock (client)
            {
                client.Stream.Write(raw, 0, raw.Length);
            }
        }
    }
}
