using Lanravia.BLL;
using Lanravia.DAL;
using Lanravia.Enum;
using Lanravia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Xunit;
using static Lanravia.BluetoothSpeaker.Tests.TestHost;

namespace Lanravia.BluetoothSpeaker.Tests
{
    /// <summary>Jobs 1 and 2: app versions in the admin, and the app's version check.</summary>
    public class AppVersionTests
    {
        private static Dictionary<string, string> Version(string channel, long code, string os = "android", string title = "Speaker")
        {
            return Form("Channel", channel, "Title", title, "Version", "1." + code, "VersionCode", code.ToString(), "AppOs", os,
                "AppPackageType", "AllApp", "Url", "http://127.0.0.1/app.apk", "Content", "notes " + code);
        }

        [Fact]
        public void AddEditListAndDeleteVersions()
        {
            var channel = Unique("ch");
            var first = Post("AppVersionInfoAdd", Version(channel, 1), ip: "127.0.0.8");
            AssertSuccess(first);
            long id = (long)first["data"]["ID"];
            var second = Post("AppVersionInfoAdd", Version(channel, 2));
            AssertSuccess(second);
            var added = AppVersionInfoManager.GetModelbyId(id);

            var edit = Version(channel, 5, "ios", "Renamed");
            edit["id"] = id.ToString();
            edit["IsSue"] = "true";
            AssertSuccess(Post("AppVersionInfoEdit", edit, ip: "127.0.0.9"));
            var row = AppVersionInfoManager.GetModelbyId(id);
            Assert.Equal(("Renamed", 5L, AppOsType.ios, true), (row.Title, row.VersionCode, row.AppOs, row.IsSue));
            Assert.Equal((added.AddTime, "127.0.0.8"), (row.AddTime, row.AddIp));
            Assert.Equal("127.0.0.9", row.LastIp);
            Assert.True(row.LastTime > added.LastTime);

            // page 2 of one row each, newest VersionCode first: the other version
            var page = Post("AppVersionInfoList", Form("Channel", channel, "page", "2", "rp", "1"))["data"];
            Assert.Equal(2, (long)page["total"]);
            Assert.Equal((long)second["data"]["ID"], (long)page["rows"].Single()["id"]);
            var ios = Post("AppVersionInfoList", Form("Channel", channel, "AppOs", "ios", "page", "1", "rp", "20"))["data"];
            var cell = ios["rows"].Single()["cell"];
            Assert.Equal(("苹果", "是", "Renamed"), ((string)cell["AppOs"], (string)cell["IsSue"], (string)cell["Title"]));
            Assert.Equal(row.LastTime.ToString("yyyy-MM-dd HH:mm:ss"), (string)cell["lastTime"]);
            Assert.Contains(ios["searches"], s => (string)s["name"] == "MinTime");

            AssertSuccess(Post("AppVersionInfoDelete", Form("id", id + "," + second["data"]["ID"])));
            Assert.Equal(0, (long)Post("AppVersionInfoList", Form("Channel", channel))["data"]["total"]);
        }

        [Fact]
        public void VersionFormRulesAndUniqueVersionCode()
        {
            var channel = Unique("rules");
            AssertFailure(Post("AppVersionInfoAdd", Version(channel, 1, title: "")), "请输入应用名称");
            AssertFailure(Post("AppVersionInfoAdd", Version(channel, -1)), "版本号请输入[0," + long.MaxValue + "]区间的数字");
            AssertSuccess(Post("AppVersionInfoAdd", Version(channel, 3)));
            AssertFailure(Post("AppVersionInfoAdd", Version(channel, 3)), "操作失败！");
            AssertSuccess(Post("AppVersionInfoAdd", Version(channel, 3, "ios")));
            AssertFailure(Post("AppVersionInfoEdit", Version(channel, 4)), "未找到该信息！");
            AssertFailure(Post("AppVersionInfoDelete", Form()), "请选择要操作的信息");
            Assert.Equal(2, AppVersionInfoManager.GetCount(m => m.Channel == channel));
        }

        [Fact]
        public void VersionCheckGivesNewestOfChannelAndOsAndDropsItsCacheOnChange()
        {
            var channel = Unique("app");
            var other = Unique("other");
            foreach (var version in new[] { Version(channel, 3), Version(channel, 7), Version(channel, 9, "ios"), Version(other, 20) })
            {
                AssertSuccess(Post("AppVersionInfoAdd", version));
            }
            Expression<Func<AppVersionInfo, bool>> where = m => m.Channel == channel && m.AppOs == AppOsType.android;
            var order = new Dictionary<Expression<Func<AppVersionInfo, object>>, bool> { { m => m.VersionCode, true } };
            Assert.Equal(7, AppVersionInfoManager.GetReceptionModel(where, order).VersionCode);
            Assert.Equal(new long[] { 7, 3 }, AppVersionInfoManager.GetReceptionAllList(0, where, order).Select(m => m.VersionCode));
            Assert.Equal(7, AppVersionInfoManager.GetReceptionAllList(1, where, order).Single().VersionCode);
            AppVersionInfo Newest(string ch) => AppVersionInfoManager.GetReceptionModel(m => m.Channel == ch && m.AppOs == AppOsType.android);
            Assert.Equal((7L, 20L), (Newest(channel).VersionCode, Newest(other).VersionCode));

            // written past the manager: the cached answers stay, also for a query built anew
            AppVersionInfoServices.Insert(new AppVersionInfo { Channel = channel, AppOs = AppOsType.android, VersionCode = 8 });
            Assert.Equal(7, AppVersionInfoManager.GetReceptionModel(where, order).VersionCode);
            Assert.Equal(7, Newest(channel).VersionCode);
            // a change through the manager drops the cache
            AssertSuccess(Post("AppVersionInfoAdd", Version(channel, 5)));
            Assert.Equal(8, AppVersionInfoManager.GetReceptionModel(where, order).VersionCode);
        }
    }
}
