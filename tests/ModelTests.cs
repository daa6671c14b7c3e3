using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CalabashIni;
using GalriVia;
using GalriVia.Model.Protocol;
using GalriVia.Model.Server;
using GalriVia.Model.Storage;
using GalriVia.Model.Trigger;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class ModelTests
    {
        [Fact]
        public void ModulesAreFoundByNameAndProcessNameWithDaemonForUnknown()
        {
            ModuleMapping modules = new ModuleMapping();
            // Module names match case-sensitively. Hot finds 112, while hot falls back to 110, as
            // do null, an empty process name and an unknown one.
            Assert.Equal(112, modules.GetModuleBlockByModuleName("Hot").Id);
            Assert.Equal("UpdateController", modules.GetModuleBlockByProcessName("LanlerixServiceUpdate").Name);
            Assert.Equal(110, modules.GetModuleBlockByModuleName("hot").Id);
            Assert.Equal(110, modules.GetModuleBlockByModuleName(null).Id);
            Assert.Equal(110, modules.GetModuleBlockByProcessName("").Id);
            Assert.Equal(110, modules.GetModuleBlockByProcessName("CEF47").Id);
        }

        [Fact]
        public void PlatformsAreFoundByIndexAndByName()
        {
            Assert.Equal("Twitch", PlatformsMapping.GetPlatformCell(801).Name);
            // Unknown indexes and IDs give null rather than a fallback, and IDs are case-sensitive
            // too.
            Assert.Null(PlatformsMapping.GetPlatformCell(17));
            Assert.Equal(9, PlatformsMapping.GetPlatformCellByPlatformID("QQ.Live").Id);
            Assert.Null(PlatformsMapping.GetPlatformCellByPlatformID("Qie"));
            Assert.Null(PlatformsMapping.GetPlatformCellByPlatformID("douyu"));
        }

        [Fact]
        public void RoomsAreEqualByPlatformAndRoom()
        {
            UniqueRoom room = new UniqueRoom("Douyu", "1001");
            Assert.Equal(new UniqueRoom("Douyu", "1001"), room);
            // Equal rooms must hash alike, or HashSet and dictionary lookups by room would miss.
            Assert.Equal(new UniqueRoom("Douyu", "1001").GetHashCode(), room.GetHashCode());
            Assert.NotEqual(new UniqueRoom("Douyu", "1002"), room);
            Assert.False(room.Equals(null));
            Assert.Contains(new UniqueRoom("Douyu", "1001"), new HashSet<UniqueRoom> { room });
        }

        /// <summary>
        /// Holds the trigger's worker between ticks: it reads Interval once a tick, after the
        /// checks, so the test changes the trigger only while no tick is running.
        /// </summary>
        private class SteppedTrigger : DateTrigger
        {
            public readonly AutoResetEvent TickDone = new AutoResetEvent(false);
            private readonly AutoResetEvent nextTick = new AutoResetEvent(false);

            /// <summary>
            /// Signals that a tick has finished its checks, then holds the worker here until Step
            /// releases it.
            /// </summary>
            public override int Interval
            {
                get { this.TickDone.Set(); this.nextTick.WaitOne(); return 0; }
                set { }
            }

            /// <summary>
            /// Lets exactly one tick run and waits until the worker is back at the Interval read.
            /// </summary>
            public void Step()
            {
                this.nextTick.Set();
                Assert.True(this.TickDone.WaitOne(TimeSpan.FromSeconds(20)));
            }
        }

        [Fact]
        public void DateTriggerRaisesEachChangeOnceForAMovedZeroPointAndForTheFirstEntry()
        {
            // xunit waits for every operation started under its synchronization context, and the
            // trigger's worker never ends: start the triggers outside it.
            SynchronizationContext.SetSynchronizationContext(null);
            int moved = 0, weeks = 0;
            SteppedTrigger trigger = new SteppedTrigger();
            trigger.DateChanged += (s, e) => Interlocked.Increment(ref moved);
            trigger.WeekChanged += (s, e) => Interlocked.Increment(ref weeks);
            // Waits for the first tick before changing anything, so that tick sees the trigger's
            // starting state.
            Assert.True(trigger.TickDone.WaitOne(TimeSpan.FromSeconds(20)));
            // Moving the zero point by a week raises one date change and one week change over
            // three ticks, not one per tick.
            trigger.ZeroPointSeekSecond = 7 * 24 * 3600;
            trigger.Step();
            trigger.Step();
            trigger.Step();
            Assert.Equal(1, moved);
            Assert.Equal(1, weeks);

            int entered = 0;
            SteppedTrigger signIn = new SteppedTrigger();
            signIn.DateChanged += (s, e) => Interlocked.Increment(ref entered);
            Assert.True(signIn.TickDone.WaitOne(TimeSpan.FromSeconds(20)));
            // A first entry whose last sign-in was the day before raises DateChanged once across
            // two ticks.
            signIn.LastSignInDateTime = DateTime.Now.AddDays(-1);
            signIn.IsFirstEnter = true;
            signIn.Step();
            signIn.Step();
            Assert.Equal(1, entered);

            // The week starts on Monday at local midnight. A Wednesday afternoon and the last
            // minute of Sunday in that week both map to it, and Monday midnight maps to itself.
            long monday = new DateTimeOffset(new DateTime(2026, 12, 14)).ToUnixTimeSeconds();
            Assert.Equal(monday, DateTimeBLL.WeekStartStampByDate(new DateTime(2026, 12, 16, 15, 30, 0)));
            Assert.Equal(monday, DateTimeBLL.WeekStartStampByDate(new DateTime(2026, 12, 20, 23, 59, 0)));
            Assert.Equal(monday, DateTimeBLL.WeekStartStampByDate(new DateTime(2026, 12, 14)));
        }

        [Fact]
        public void JsonModelsSerializeTheirOwnTypeAndRefuseDeserialize()
        {
            HttpRespConfig config = new HttpRespConfig
            {
                Code = 200,
                Content = new RespContent { List = new List<RespContentItem> { new RespContentItem { Id = 7, Name = "TaobaoLiveTools", HasUpdate = true, URL = "http://127.0.0.1/u.zip" } } }
            };
            JObject json = JObject.Parse(config.Serialize());
            Assert.Equal(200, json.Value<int>("Code"));
            RespContentItem item = json["Content"]["List"][0].ToObject<RespContentItem>();
            Assert.Equal(7, item.Id);
            Assert.True(item.HasUpdate);
            Assert.Equal("http://127.0.0.1/u.zip", item.URL);
            // These models only serialize; Deserialize throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() => config.Deserialize("{}"));

#pragma warning disable CS0618
            LogoStorage.Instance().TitleBackground = "title.png";
            Assert.Equal("title.png", LogoStorage.Instance().TitleBackground);
#pragma warning restore CS0618
        }

        [Fact]
        public void IniFileReadsBackWhatItWroteAndDefaultsWhatIsMissing()
        {
            string path = Path.Combine(Path.GetTempPath(), GuidBLL.GetGuidLetters() + ".ini");
            IniFile ini = new IniFile(path);
            // The file does not exist yet, so reads give the default.
            Assert.Equal("none", ini.ReadString("font", "wpfFont", "none", "UTF-8"));

            ini.WriteString("font", "name", "微软雅黑 {\"a\":1}", "UTF-8");
            ini.WriteInteger("font", "size", 12, "UTF-8");
            ini.WriteBool("font_2", "underline", true, "UTF-8");
            // Writing an existing key replaces its line, so only one size= line remains.
            ini.WriteInteger("font", "size", 14, "UTF-8");

            IniFile reopened = new IniFile(path);
            Assert.Equal("微软雅黑 {\"a\":1}", reopened.ReadString("font", "name", "", "UTF-8"));
            Assert.Equal(14, reopened.ReadInteger("font", "size", 0, "UTF-8"));
            Assert.True(reopened.ReadBool("font_2", "underline", false, "UTF-8"));
            // Keys are kept per section: font_2 has no size even though font does.
            Assert.Equal(5, reopened.ReadInteger("font_2", "size", 5, "UTF-8"));
            Assert.False(reopened.ReadBool("other", "underline", false, "UTF-8"));
            Assert.Single(Array.FindAll(File.ReadAllLines(path), l => l.StartsWith("size=")));
            File.Delete(path);
        }
    }
}
