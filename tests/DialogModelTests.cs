using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Calabash.Dialog.Model;
using Calabash.Dialog.Splash.Core;
using GalriVia;
using GalriVia.Model.Protocol;
using Xunit;

namespace Tests
{
    public class DialogModelTests
    {
        [Fact]
        public void HistoryKeepsRoomsPerPlatformNewestLastAndTrimsTheOldest()
        {
            // Each platform keeps its own list of rooms, oldest first, capped at five.
            PlatformHistory history = new PlatformHistory();
            foreach (string room in new[] { "a", "b", "c", "d", "e" })
            {
                history.Add(new UniqueRoom("Douyu", room));
            }
            history.Add(new UniqueRoom("Huya", "x"));
            // Adding a room that is already listed moves it to the end instead of adding a second
            // copy, so c goes from third place to last.
            history.Add(new UniqueRoom("Douyu", "c"));
            Assert.Equal(new[] { "a", "b", "d", "e", "c" }, history.History["Douyu"].RoomList);
            // A sixth distinct room pushes out the oldest one, a.
            history.Add(new UniqueRoom("Douyu", "f"));
            Assert.Equal(new[] { "b", "d", "e", "c", "f" }, history.History["Douyu"].RoomList);
            Assert.Equal("f", history.History["Douyu"].LastRoomName());
            Assert.Equal("x", history.History["Huya"].LastRoomName());

            // Only the removal of d changes Douyu. A null room, an empty platform or an empty room
            // name is ignored, and a remove for a platform with no list does nothing, so no third
            // platform appears.
            history.Remove(new UniqueRoom("Douyu", "d"));
            history.Add(null);
            history.Add(new UniqueRoom("", "z"));
            history.Add(new UniqueRoom("Douyu", ""));
            history.Remove(new UniqueRoom("Douyu", null));
            history.Remove(new UniqueRoom("Panda", "b"));
            Assert.Equal(new[] { "b", "e", "c", "f" }, history.History["Douyu"].RoomList);
            Assert.Equal(2, history.History.Count);

            PlatformHistory copy = SerializeJson<PlatformHistory>.Instance(history.Serialize());
            Assert.Equal(new[] { "b", "e", "c", "f" }, copy.History["Douyu"].RoomList);
            Assert.Equal("x", copy.History["Huya"].LastRoomName());
            // Malformed JSON gives null rather than throwing.
            Assert.Null(SerializeJson<PlatformHistory>.Instance("{not json"));
        }

        [Fact]
        public void SceneSettingGivesTheFirstSelectedSceneOrNull()
        {
            SceneSettingModel setting = new SceneSettingModel();
            setting.Scenes.Add(new SceneElement { Guid = "g1", Title = "场景1" });
            setting.Scenes.Add(new SceneElement { Guid = "g2", Title = "场景2" });
            // With no scene selected, all three lookups give null.
            Assert.Null(setting.SelectedSceneElement());
            Assert.Null(setting.SelectedGuid());
            Assert.Null(setting.SelectSceneName());

            setting.Scenes[1].Selected = true;
            setting.Scenes[1].UniqueRoom = new UniqueRoom("Douyu", "1001");
            SceneSettingModel copy = SerializeJson<SceneSettingModel>.Instance(setting.Serialize());
            Assert.Equal(2, copy.Scenes.Count);
            Assert.Equal("g2", copy.SelectedGuid());
            Assert.Equal("场景2", copy.SelectSceneName());
            Assert.Equal(new UniqueRoom("Douyu", "1001"), copy.SelectedSceneElement().UniqueRoom);

            // When several scenes are selected, the first one in list order wins.
            setting.Scenes[0].Selected = true;
            Assert.Equal("g1", setting.SelectedGuid());
        }

        [Fact]
        public void DriveWidgetReportsWeightedStepsThen100AndStopsAtAThrowingTask()
        {
            BlockingCollection<int> reported = new BlockingCollection<int>();
            DriveWidget drive = new DriveWidget { ProgressUnit = 10 };
            drive.OnProgressChanged += (s, percent) => reported.Add(percent);
            // The weights total 150. The first task's reports add up to its own weight: 30, 60 and
            // 100 of 150 give 20, 40 and 66.7 percent, and 66.7 is reported as 60, a whole
            // ProgressUnit step. The second task brings the total to 150, which is 100.
            drive.Add((s, report, weight) => { report(30); report(30); report(40); }, 100);
            drive.Add((s, report, weight) => report(weight), 50);
            drive.Start();
            List<int> percents = new List<int>();
            int next;
            while (reported.TryTake(out next, 5000))
            {
                percents.Add(next);
                if (next == 100)
                {
                    break;
                }
            }
            Assert.Equal(new[] { 20, 40, 60, 100 }, percents);

            // The first run's tasks are gone. This run weighs 100, so its first task alone gives
            // 50. The throwing task ends the run with no later report, so 100 never arrives.
            drive.Add((s, report, weight) => report(weight), 50);
            drive.Add((s, report, weight) => { throw new InvalidOperationException("download failed"); }, 50);
            drive.Start();
            Assert.True(reported.TryTake(out next, 5000));
            Assert.Equal(50, next);
            Assert.False(reported.TryTake(out next, 500));
        }
    }
}
