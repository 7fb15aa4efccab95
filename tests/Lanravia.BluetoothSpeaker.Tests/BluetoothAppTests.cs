/*
 * Tests the app settings form and the speaker catalogue built from stored commands. The settings
 * test posts one form repeatedly and checks that range and required-field rules reject bad values.
 * It then checks that a second valid save rewrites the existing row instead of adding one. The
 * catalogue test starts on a fresh database and inserts commands in a fixed order so their IDs
 * line up with the speakers' references. It checks the cached catalogue, then shows that a changed
 * flag appears only after the timed job drops the cache.
 */
using Lanravia.BLL;
using Lanravia.Enum;
using Lanravia.Models;
using Lanravia.MySystemData;
using System;
using System.Linq;
using Xunit;
using static Lanravia.BluetoothSpeaker.Tests.TestHost;

namespace Lanravia.BluetoothSpeaker.Tests
{
    /// <summary>Jobs 8, 9 and 11: the app settings, the speaker catalogue the app reads, and the timed refresh.</summary>
    public class BluetoothAppTests
    {
        [Fact]
        public void SettingsFirstSaveInsertsLaterSavesUpdate()
        {
            // InitCommandTimes starts at 11, outside the accepted 0 to 10 range, so the first post
            // must fail before any row exists.
            var form = Form("Website", "speaker.example", "WebsiteUrl", "http://127.0.0.1/", "IsUseWebsiteNavigateTo", "true",
                "AutoConnect", "None", "Feedback", "None", "InitCommandTimes", "11", "IsShowDeviceName", "true");
            AssertFailure(Post("BluetoothConfig", form), "初始化读取次数应输入[0,10]区间的数字");
            form["InitCommandTimes"] = "3";
            // With InitCommandTimes now 3, the same form passes and the first save writes the
            // settings row.
            var first = Post("BluetoothConfig", form);
            AssertSuccess(first);
            Assert.Equal(1002, (long)first["code"]);
            Assert.Equal(3, BluetoothConfigManager.GetConfigByCache().InitCommandTimes);

            // The count becomes 5 and the website is blanked, so the required-website rule fails
            // before the update is tried.
            form["InitCommandTimes"] = "5";
            form["Website"] = "";
            AssertFailure(Post("BluetoothConfig", form), "请输入官网");
            form["Website"] = "speaker2.example";
            var second = Post("BluetoothConfig", form);
            // The second save returns a different code from the first (2001 against 1002), so the
            // two saves go down different paths.
            Assert.Equal(2001, (long)second["code"]);
            var saved = BluetoothConfigManager.GetConfigByCache();
            // The cached row keeps the ID returned by the first save but carries the new count and
            // website, which shows the row was updated in place.
            Assert.Equal(((long)first["data"]["ID"], 5, "speaker2.example", true), (saved.ID, saved.InitCommandTimes, saved.Website, saved.IsShowDeviceName));
            // Exactly one settings row exists after two saves, so the second save added nothing.
            Assert.Equal(1, MySystemDataServiceBase<BluetoothConfig>.GetCount());
        }

        [Fact]
        public void CatalogueListsSeriesModelsAndCommandsAndTheTimedJobRefreshesIt()
        {
            UseFreshDatabase(); // cms.json's speakers name commands 1..10
            // Inserts one command with sendCommand "AA" and returns its new ID; the six Long
            // fields are set only when exactly six record IDs are given.
            long Add(string name, BlueCommandType type, string list = "", params long[] record)
            {
                var model = new BluetoothCommand { Title = name, name = name, list = list, sendCommand = "AA" };
                if (record.Length == 6) (model.Long1, model.Long2, model.Long3, model.Long4, model.Long5, model.Long6) = (record[0], record[1], record[2], record[3], record[4], record[5]);
                return ((BluetoothCommand)BluetoothCommandManager.Insert(model, 1, type).data).ID;
            }
            // On the fresh database these ten inserts receive IDs 1 to 10 in this order, so moving
            // or removing one would shift every later ID.
            Add("battery", BlueCommandType.Default);
            Add("shutdown", BlueCommandType.Default);
            Add("playorpause", BlueCommandType.ChildCommand, "1");
            Add("previous", BlueCommandType.Default);
            Add("next", BlueCommandType.Default);
            // The list "11,12" names the next two IDs, stop and start, which the volume assertion
            // below expects in that order.
            Add("volume", BlueCommandType.Command, "11,12");
            Add("mode", BlueCommandType.Command);
            Add("mute", BlueCommandType.Default);
            Add("doubleconnect", BlueCommandType.Default);
            // Long1 to Long6 are 11 to 16, the IDs the six child commands on the following line
            // receive.
            Add("record", BlueCommandType.Command, "", 11, 12, 13, 14, 15, 16);
            foreach (var name in new[] { "stop", "start", "pause", "resume", "play", "quit" }) Add(name, BlueCommandType.ChildCommand);

            // The catalogue must hold exactly one series, or Single throws.
            var series = BluetoothConfigManager.GetCurrentBluetoothListByCache().Single();
            Assert.Equal("蓝牙音箱系列", series.title);
            Assert.Equal(new[] { "BS100", "BS200" }, series.list.Select(m => m.productID));
            var speaker = series.list[0];
            Assert.Equal(("电量", "Battery"), (speaker.battery.name, speaker.battery.langs["en-US"]));
            Assert.Equal(new[] { "stop", "start" }, speaker.volume.list.Select(m => m.name));
            // playorpause was stored with list "1", yet the catalogue is expected to give it no
            // list.
            Assert.Null(speaker.playorpause.list);
            Assert.Null(speaker.battery.list);
            Assert.Null(speaker.broadcast);
            Assert.Equal(new[] { "音量", "模式" }, speaker.commands.Select(m => m.name));
            Assert.Equal("录音", speaker.record.name);
            Assert.Equal(new[] { "stop", "start", "pause", "resume", "play", "quit" },
                new[] { speaker.record.stop, speaker.record.start, speaker.record.pause, speaker.record.resume, speaker.record.play, speaker.record.quit }.Select(m => m.name));
            // Only the first speaker model carries a record command.
            Assert.Null(series.list[1].record);

            // a changed command shows once the timed job has dropped the cache
            Assert.True(BluetoothCommandManager.IsDisplayName(1, true).success);
            // The flag was just set on command 1 (battery), but the cached catalogue still shows
            // it as false.
            Assert.False(BluetoothConfigManager.GetCurrentBluetoothListByCache()[0].list[0].battery.isDisplayName);
            // Starts the timed jobs with a 100 ms period, so the cache is dropped and the
            // catalogue is rebuilt from the database.
            Program.StartJobs(TimeSpan.FromMilliseconds(100));
            // WaitFor polls for up to 10 seconds; it returns null, and the assertion fails, if the
            // rebuilt catalogue never shows the flag.
            Assert.NotNull(WaitFor(() => BluetoothConfigManager.GetCurrentBluetoothListByCache()[0].list[0].battery.isDisplayName ? "refreshed" : null));
        }
    }
}
