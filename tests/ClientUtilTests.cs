using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GalriVia;
using GalriVia.Agent;
using GalriVia.Async;
using GalriVia.ClientIPC;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    public class ClientUtilTests
    {
        [Fact]
        public void SharedMemoryDeliversOnlyNewerKeyboardMessages()
        {
            IPCShareMemory ipc = new IPCShareMemory();
            Assert.True(ipc.IsBuildSuccess);
            // Messages arrive on the reader's thread, and BlockingCollection lets the test wait
            // for them with a timeout.
            BlockingCollection<KeyboardStateMessage> got = new BlockingCollection<KeyboardStateMessage>();
            ipc.OnKeyboardKeyPressed = got.Add;
            ipc.StartReader();
            try
            {
                long stamp = IPCUtils.GetTimeStampMs();
                List<PressedKeyInfo> keys = new List<PressedKeyInfo> { new PressedKeyInfo(0x41, "A", stamp, 0) };
                ipc.SendMessage("KeyboardStateMessageMem", JsonConvert.SerializeObject(new KeyboardStateMessage(keys, true, false, stamp)));
                KeyboardStateMessage message;
                Assert.True(got.TryTake(out message, 3000));
                Assert.Equal(0x41, message.PressedKeysList.Single().KeyCode);
                Assert.True(message.IsShiftDown);
                // The same message is not delivered a second time.
                Assert.False(got.TryTake(out message, 200));

                // A message stamped one millisecond older than the one delivered is dropped.
                ipc.SendMessage("KeyboardStateMessageMem", JsonConvert.SerializeObject(new KeyboardStateMessage(keys, false, false, stamp - 1)));
                Assert.False(got.TryTake(out message, 200));
                // Text carrying only a time stamp is refused by ParseMessage.
                Assert.False(ipc.ParseMessage("{\"TimeStamp\": 1}"));
            }
            finally
            {
                ipc.Close();
            }
        }

        [Fact]
        public void HotkeyTextOrdersModifiersAndStopsAtAnUnknownKey()
        {
            // Modifiers come out as Ctrl, Shift, Alt, with the key last, whatever the list order.
            Assert.Equal("Ctrl + Shift + Alt + A", IPCUtils.HotkeyTextFromKeyCodeList(new List<int> { 0x41, 0xA4, 0xA0, 0xA2 }));
            Assert.Equal("Alt + F5", IPCUtils.HotkeyTextFromKeyCodeList(new List<int> { 0x74, 0xA5 }));
            // Listing stops at SYSKEY_LEFT_WIN, so 0x42 after it is not shown.
            Assert.Equal("Ctrl + A", IPCUtils.HotkeyTextFromKeyCodeList(new List<int> { 0xA3, 0x41, KeyCodeDefinitions.SYSKEY_LEFT_WIN, 0x42 }));
            Assert.Equal("0", IPCUtils.HotkeyTextFromKeyCode(96));
            Assert.Equal("9", IPCUtils.HotkeyTextFromKeyCode(105));
            // An empty name falls back to the code's text (13 gives "Enter"). A given name is used
            // as it is.
            Assert.Equal("Enter", new PressedKeyInfo(13, "", 0, 0).GetTextParts().Single());
            Assert.Equal("q", new PressedKeyInfo(81, "q", 0, 0).GetTextParts().Single());
        }

        [Fact]
        public void UsedPortsIncludeAnOpenListener()
        {
            // Port 0 lets the system pick a free port, read back below.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Assert.True(IPCUtils.IsUsedIPEndPoint(port));
                Assert.True(IPCUtils.IsUsedIPEndPoint("127.0.0.1", port));
                Assert.False(IPCUtils.IsUsedIPEndPoint("127.0.0.2", port));
            }
            finally
            {
                listener.Stop();
            }
            // Milliseconds since the Unix epoch in UTC, with one second allowed either way.
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
            Assert.InRange(IPCUtils.GetTimeStampMs(), now - 1000, now + 1000);
        }

        [Fact]
        public void StartAgentRunsTheUpdatedAgentWithItsNineArguments()
        {
            string folder = Path.Combine(DirectoryBLL.CurrentDirectory, "agent");
            string agent = Path.Combine(folder, "agent_update.exe");
            string output = Path.Combine(folder, "args.txt");
            Directory.CreateDirectory(folder);
            File.Delete(output);
            // The script writes to a temporary file and then renames it, so the test never sees a
            // half-written args.txt.
            File.WriteAllText(agent, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"" + output + ".tmp\" && mv \"" + output + ".tmp\" \"" + output + "\"\n");
            // The script must be executable for the agent start to run it.
            System.Diagnostics.Process.Start("chmod", "+x \"" + agent + "\"").WaitForExit();

            int before = DateTimeBLL.CurrentSecondStamp();
            AgentBLL.StartAgent("1", 2251, "TaobaoLiveTools", "", "1.0.0");

            Assert.True(SpinWait.SpinUntil(() => File.Exists(output), 10000));
            string[] args = File.ReadAllLines(output);
            // An empty room is passed as "null". The version comes third even though it is the
            // last parameter.
            Assert.Equal(new[] { "1", "2251", "1.0.0", "null", "TaobaoLiveTools", "null", "null" }, args.Take(7));
            // The eighth argument is the start time in whole seconds.
            Assert.InRange(int.Parse(args[7]), before, before + 10);
            Assert.Equal("null", args[8]);
            Assert.Equal(9, args.Length);

            File.Delete(output);
            AgentBLL.StartAgent("1", 2251, "Taobao Live", "my room", "1.0.0");
            Assert.True(SpinWait.SpinUntil(() => File.Exists(output), 10000));
            // Values containing spaces arrive as single arguments.
            Assert.Equal(new[] { "1", "2251", "1.0.0", "my room", "Taobao Live", "null" }, File.ReadAllLines(output).Take(6));
        }

        [Fact]
        public void ShowErrorForAnExceptionShowsNothingWhileSwitchedOff()
        {
            Error.isShowError = false;
            // Passes if the call returns without throwing while errors are switched off.
            Error.ShowError(new InvalidOperationException("hidden"));
        }

        [Fact]
        public void AsyncTaskRunsTheCallbackOffTheCallingThread()
        {
            int caller = Thread.CurrentThread.ManagedThreadId;
            // worker starts equal to caller, so the last assert fails if the callback ran on the
            // calling thread.
            int worker = caller;
            ManualResetEventSlim done = new ManualResetEventSlim();
            AsyncTask.StartAsyncByBackgroundWorker(() =>
            {
                worker = Thread.CurrentThread.ManagedThreadId;
                done.Set();
            });
            Assert.True(done.Wait(5000));
            Assert.NotEqual(caller, worker);
        }

        [Fact]
        public void DirectoriesStopAtDepthZeroAndTheWindowsAclCheckRefusesHere()
        {
            // A unique folder under the temp path, removed in finally.
            DirectoryInfo root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), GuidBLL.GetGuidLetters()));
            root.CreateSubdirectory("a").CreateSubdirectory("b");
            try
            {
                // Depth 0 gives only the root itself, and only when the second argument is true.
                Assert.Equal(new[] { root.FullName }, root.GetDirectories(0, true).Select(d => d.FullName));
                Assert.Empty(root.GetDirectories(0));
                // The access check reads Windows ACLs, which this platform does not have, so no
                // directory below the start passes it.
                Assert.False(root.IsAccess());
                Assert.Empty(root.GetDirectories(-1));
                Assert.Empty(root.GetDirectorieTire(-1).Root.Children);

                // The recycle check matches the whole folder name. The system volume check is
                // case-sensitive.
                Assert.True(new DirectoryInfo("/x/$Recycle.Bin").IsRecycle());
                Assert.False(new DirectoryInfo("/x/Recycle").IsRecycle());
                Assert.True(new DirectoryInfo("/x/System Volume Information").IsSystemVolume());
                Assert.False(new DirectoryInfo("/x/system volume information").IsSystemVolume());
            }
            finally
            {
                root.Delete(true);
            }
        }
    }
}
