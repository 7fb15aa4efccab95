using Lanravia.BLL;
using Lanravia.Models;
using Lanravia.MySystemData;
using Microsoft.Data.Sqlite;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Lanravia.BluetoothSpeaker.Tests.TestHost;

namespace Lanravia.BluetoothSpeaker.Tests
{
    /// <summary>Job 12: admin rights, grid buttons by rights, the admin log; and the tables the start creates.</summary>
    public class AdminTests
    {
        private static Dictionary<string, string> Version(string channel, string title = "Speaker") => Form("Channel", channel, "Title", title,
            "Version", "1.0", "VersionCode", "1", "AppOs", "android", "AppPackageType", "AllApp", "Url", "http://127.0.0.1/a.apk", "Content", "c");

        private static IList<PermissionsLog> Log(string text) => MySystemDataServiceBase<PermissionsLog>.GetAllList(0, m => m.Message.Contains(text));

        [Fact]
        public void ActionsNeedASignedInAdminWithTheMenu()
        {
            var channel = Unique("rights");
            AssertFailure(Post("AppVersionInfoAdd", Version(channel), token: null), "请先登录！");
            AssertFailure(Post("AppVersionInfoAdd", Version(channel), token: "unknown-token"), "请先登录！");
            AssertFailure(Post("AppVersionInfoAdd", Version(channel), token: ListAdmin), "您没有该操作的权限！");
            Assert.Equal(0, AppVersionInfoManager.GetCount(m => m.Channel == channel));
            AssertSuccess(Post("AppVersionInfoAdd", Version(channel)));

            var viewer = Post("AppVersionInfoList", Form("Channel", channel), token: ListAdmin);
            AssertSuccess(viewer);
            Assert.Empty(viewer["data"]["buttons"]);
            Assert.Empty(viewer["data"]["columnButtons"]);
            var full = Post("AppVersionInfoList", Form("Channel", channel));
            Assert.Equal(new[] { "Add", "Delete" }, full["data"]["buttons"].Select(b => (string)b["name"]));
            AssertFailure(Post("AppVersionInfoDelete", Form("id", (string)full["data"]["rows"][0]["id"]), token: ListAdmin), "您没有该操作的权限！");
            Assert.Equal(1, AppVersionInfoManager.GetCount(m => m.Channel == channel));
        }

        [Fact]
        public void EachActionThatRunsWritesOneLogRowTitledByItsModule()
        {
            var channel = Unique("log");
            AssertSuccess(Post("AppVersionInfoAdd", Version(channel, channel)));
            Post("AppVersionInfoAdd", Version(channel, ""));
            Post("AppVersionInfoAdd", Version(channel, channel), token: ListAdmin);
            var rows = Log("添加应用版本管理[" + channel + "]");
            var row = rows.Single();
            Assert.Equal(("AppVersionInfoList", "应用版本管理", 1L, "admin"), (row.LogType, row.Title, row.AdminId, row.UserName));
            Assert.StartsWith("成功", row.Message);
            Assert.Contains(channel, row.Data);
            Assert.Equal("添加应用版本管理[]失败:请输入应用名称", Log("添加应用版本管理[]失败").Last().Message);

            Post("BluetoothConfig", Form("Website", ""));
            Assert.Equal("蓝牙App管理", Log("修改蓝牙App配置失败:请输入官网").Last().Title);
        }

        [Fact]
        public void StartCreatesTablesWithDefaultsAndUniqueVersionIndex()
        {
            using (var conn = new SqliteConnection("Data Source=" + DatabasePath))
            {
                conn.Open();
                string Scalar(string sql) { var cmd = conn.CreateCommand(); cmd.CommandText = sql; return cmd.ExecuteScalar()?.ToString(); }
                foreach (var table in new[] { "appversioninfo", "appvisitanalyticslist", "bluetoothcommand", "bluetoothcommandconfig", "bluetoothconfig", "permissionslog" })
                {
                    Assert.Equal("1", Scalar("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = '" + table + "'"));
                }
                Assert.Equal("1", Scalar("SELECT dflt_value FROM pragma_table_info('appversioninfo') WHERE name = 'AppOs'"));
                Assert.Equal("1", Scalar("SELECT dflt_value FROM pragma_table_info('bluetoothcommandconfig') WHERE name = 'IsDisplay'"));
                Assert.Equal("1", Scalar("SELECT \"notnull\" FROM pragma_table_info('bluetoothcommand') WHERE name = 'Title'"));
                Assert.Equal("AppOs,Channel,VersionCode", Scalar("SELECT group_concat(name) FROM (SELECT c.name FROM pragma_index_list('appversioninfo') i, pragma_index_info(i.name) c WHERE i.\"unique\" = 1 AND i.origin = 'c' ORDER BY c.name)"));
            }
        }
    }
}
