using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Calabash.Dialog.Model;
using GalriVia;
using GalriVia.ClientIPC;
using GalriVia.Model.Protocol;
using Newtonsoft.Json;

namespace Example
{
    /// <summary>
    /// 三个库的示例：hotkey PORT | keys | media FFMPEG FILE | rooms PLATFORM ROOM…
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Each command needs an exact argument count, except "rooms", which needs at least one
        /// room. Anything else prints usage and returns 1.
        /// </summary>
        public static int Main(string[] args)
        {
            int port;
            if (args.Length == 2 && args[0] == "hotkey" && int.TryParse(args[1], out port))
            {
                return Hotkey(port);
            }
            if (args.Length == 1 && args[0] == "keys")
            {
                return Keys();
            }
            if (args.Length == 3 && args[0] == "media")
            {
                return Media(args[1], args[2]);
            }
            if (args.Length >= 3 && args[0] == "rooms")
            {
                return Rooms(args[1], args.Skip(2));
            }
            Console.WriteLine("usage: mono Example.exe hotkey PORT | keys | media FFMPEG FILE | rooms PLATFORM ROOM...");
            return 1;
        }

        private static int Hotkey(int port)
        {
            // The key goes first and its modifiers follow. The printed text puts modifiers before
            // the key whatever the list order, as the tests show.
            List<HotkeyRequestInfo> hotkeys = new List<HotkeyRequestInfo>
            {
                new HotkeyRequestInfo("", 1, new List<int> { 0x41, KeyCodeDefinitions.SYSKEY_LEFT_SHIFT, KeyCodeDefinitions.SYSKEY_LEFT_CTRL }, 0, IPCUtils.GetTimeStampMs()),
                new HotkeyRequestInfo("", 2, new List<int> { KeyCodeDefinitions.F5, KeyCodeDefinitions.SYSKEY_LEFT_ALT }, 0, IPCUtils.GetTimeStampMs())
            };
            foreach (HotkeyRequestInfo hotkey in hotkeys)
            {
                Console.WriteLine("function " + hotkey.FunctionId + ": " + IPCUtils.HotkeyTextFromKeyCodeList(hotkey.KeyList));
            }
            IPCSocket socket = new IPCSocket(IPAddress.Loopback, port, hotkeys);
            socket.ShowMessageTip = (title, msg) => Console.WriteLine(title + ": " + msg);
            socket.OnHotkeyPressed = functionId => Console.WriteLine("pressed function " + functionId);
            // RegisterHotkey is tried only after Connect succeeds. On either failure this returns
            // 1 without disconnecting.
            if (!socket.Connect() || !socket.RegisterHotkey())
            {
                return 1;
            }
            Console.WriteLine("registered; press Enter to unregister and disconnect");
            Console.ReadLine();
            socket.UnRegisterHotkey();
            Thread.Sleep(500);
            return socket.DisConnect() ? 0 : 1;
        }

        private static int Keys()
        {
            IPCShareMemory memory = new IPCShareMemory();
            if (!memory.IsBuildSuccess)
            {
                return 1;
            }
            ManualResetEventSlim received = new ManualResetEventSlim();
            memory.OnKeyboardKeyPressed = message =>
            {
                Console.WriteLine("reader got keys: " + string.Join(" ", message.PressedKeysList.SelectMany(key => key.GetTextParts()))
                    + " (shift down: " + message.IsShiftDown + ", time stamp " + message.TimeStamp + ")");
                received.Set();
            };
            memory.StartReader();
            long stamp = IPCUtils.GetTimeStampMs();
            List<PressedKeyInfo> keys = new List<PressedKeyInfo>
            {
                new PressedKeyInfo(160, "LShiftKey", stamp, 0),
                new PressedKeyInfo(65, "A", stamp, 0),
                new PressedKeyInfo(13, "Return", stamp, 0)
            };
            // The channel name must match the one the reader watches. A message stamped older than
            // one already delivered is not passed on.
            memory.SendMessage("KeyboardStateMessageMem", JsonConvert.SerializeObject(new KeyboardStateMessage(keys, true, false, stamp)));
            // Times out after 3 s, and then the run exits with 1.
            bool ok = received.Wait(3000);
            memory.Close();
            return ok ? 0 : 1;
        }

        private static int Media(string ffmpeg, string file)
        {
            FFmpegAnalyzer analyzer = new FFmpegAnalyzer(ffmpeg);
            Console.WriteLine("duration: " + analyzer.GetDuration(file) + " s");
            // The output goes next to the input and keeps its name: "clips/a.mp4" gives "<full
            // path>/clips/a_first.jpg".
            string frame = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), Path.GetFileNameWithoutExtension(file) + "_first.jpg");
            bool written = false;
            ManualResetEventSlim done = new ManualResetEventSlim();
            analyzer.ExtractFirstFrame(file, frame, ok =>
            {
                written = ok;
                done.Set();
            });
            // The result of the wait is ignored. If no callback comes within 30 s, written stays
            // false and the run reports failure.
            done.Wait(30000);
            Console.WriteLine(written ? "first frame: " + frame : "first frame could not be written");
            return written ? 0 : 1;
        }

        private static int Rooms(string platformName, IEnumerable<string> rooms)
        {
            PlatformCell platform = PlatformsMapping.GetPlatformCellByPlatformID(platformName);
            if (platform == null)
            {
                Console.WriteLine("unknown platform: " + platformName);
                return 1;
            }
            PlatformHistory history = new PlatformHistory();
            foreach (string room in rooms)
            {
                // Rooms are stored under platform.Name. The lookup below uses the same key, and
                // Main guarantees at least one room.
                history.Add(new UniqueRoom(platform.Name, room));
            }
            Console.WriteLine(platform.Alias + " (" + platform.Id + ")");
            Console.WriteLine(history.Serialize());
            Console.WriteLine("last room: " + history.History[platform.Name].LastRoomName());
            return 0;
        }
    }
}
