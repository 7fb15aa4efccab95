/*
 * Tests how API visits are recorded and managed. One test calls an API action with client fields,
 * a browser User-Agent and a chosen IP, waits for the record, and checks the client, OS, place,
 * status code and URL. Another inserts records directly to test the refused-file rule and the
 * place lookup. It also shows that no record is written while API logging is off. The last test
 * covers the admin list, lookups, clearing by date and deletion. Each test uses a unique client ID
 * or prefix in the shared database.
 */
using Lanravia.BLL;
using Lanravia.DAL;
using Lanravia.Enum;
using Lanravia.Models;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Xunit;
using static Lanravia.BluetoothSpeaker.Tests.TestHost;

namespace Lanravia.BluetoothSpeaker.Tests
{
    /// <summary>Jobs 3 and 4: API visits recorded by the global filter, and the visit records in the admin.</summary>
    public class VisitTests
    {
        /// <summary>
        /// Returns the first visit record for the client ID, or null while none has been written
        /// yet.
        /// </summary>
        private static AppVisitAnalyticsList Visit(string clientId) => AppVisitAnalyticsListManager.GetAllList(1, m => m.ClientId == clientId).FirstOrDefault();

        /// <summary>
        /// Posts to AppVersionInfoList with client fields, an Android User-Agent and the given
        /// forwarded IP; the reply is ignored because only the recorded visit is checked.
        /// </summary>
        private static void Call(string clientId, string ip)
        {
            Send(HttpMethod.Post, "/api/BluetoothSpeaker_ApiManager/AppVersionInfoList?webId=1", Admin,
                Form("client_id", clientId, "channel", "huawei", "client_type", "android", "version_code", "12", "page", "1", "rp", "1"),
                "Mozilla/5.0 (Linux; Android 10; SM-G970F) AppleWebKit/537.36", ip);
        }

        [Fact]
        public void ApiCallIsRecordedWithClientPlaceAndDuration()
        {
            var clientId = Unique("client");
            Call(clientId, "127.0.0.7");
            // Waits for the record because visits are written in the background after the call.
            var row = WaitFor(() => Visit(clientId));
            Assert.NotNull(row);
            Assert.Equal(("huawei", AppOsType.android, 12L, "127.0.0.7"), (row.Channel, row.AppOsType, row.VersionCode, row.ClientIP));
            // The operating system and its version are read from the User-Agent string the call
            // sent.
            Assert.Equal(("Android", "10"), (row.OperatingSystem, row.OperatingSystemVersion));
            Assert.Equal(("本机", "中国", "中国", "广东", "广东", "深圳市"), (row.ISP, row.Country, row.CountryGroup, row.Province, row.ProvinceGroup, row.City));
            Assert.Equal(200, row.HttpCode);
            Assert.True(row.RenderDuration >= 0);
            Assert.Equal("/api/BluetoothSpeaker_ApiManager/AppVersionInfoList?webId=1", row.PageUrl);

            // an action that fails is recorded too
            Send(HttpMethod.Post, "/api/BluetoothSpeaker_ApiManager/AppVersionInfoList?webId=1", Admin, ip: "127.0.0.6");
            // If no record appears, the ?. yields null and the comparison with 500 fails.
            Assert.Equal(500, WaitFor(() => AppVisitAnalyticsListManager.GetModelbyIpAddress("127.0.0.6"))?.HttpCode);
        }

        [Fact]
        public void VisitSettingsRefusedFilesAndOverseasPlaces()
        {
            // A .js URL is refused: the insert fails with code 1001.
            var refused = AppVisitAnalyticsListManager.Insert(new AppVisitAnalyticsList { ClientId = Unique("js"), PageUrl = "/static/app.js?v=2" });
            Assert.Equal((false, 1001L), (refused.success, refused.code));

            var overseas = (AppVisitAnalyticsList)AppVisitAnalyticsListManager.Insert(new AppVisitAnalyticsList { ClientIP = "8.8.8.8", PageUrl = "/api/x" }).data;
            Assert.Equal(("海外", "海外", "加利福尼亚州"), (overseas.CountryGroup, overseas.ProvinceGroup, overseas.Province));
            var unknown = (AppVisitAnalyticsList)AppVisitAnalyticsListManager.Insert(new AppVisitAnalyticsList { ClientIP = "10.1.2.3" }).data;
            Assert.Equal(("", ""), (unknown.Country, unknown.CountryGroup));

            var settings = VisitAnalyticsConfigManager.GetConfigByCache();
            var clientId = Unique("off");
            // This changes the cached settings object in place, so logging is off for every caller
            // until the finally block turns it back on.
            settings.EnableLogApi = false;
            try
            {
                Call(clientId, "127.0.0.7");
                // Gives background recording 300 ms; if the call had been logged, a record would
                // probably exist by then.
                Thread.Sleep(300);
            }
            finally
            {
                settings.EnableLogApi = true;
            }
            Assert.Null(Visit(clientId));
        }

        [Fact]
        public void VisitRecordsListDeleteClearAndLookups()
        {
            var prefix = Unique("rec");
            // Inserts three records, two sharing one IP, and keeps the IDs in insertion order.
            var ids = new[] { ("a", "127.1.2.21"), ("b", "127.1.2.21"), ("c", "127.1.2.22") }
                .Select(v => AppVisitAnalyticsListManager.Insert(new AppVisitAnalyticsList { ClientId = prefix + v.Item1, ClientIP = v.Item2, PageUrl = "/api/v" }))
                .Select(r => ((AppVisitAnalyticsList)r.data).ID).ToList();

            var list = Post("AppVisitAnalyticsListList", Form("ClientIP", "127.1.2.21", "page", "1", "rp", "10"))["data"];
            Assert.Equal(2, (long)list["total"]);
            // The Address cell joins the province and city with a space.
            Assert.Equal("广东 深圳市", (string)list["rows"][0]["cell"]["Address"]);
            Assert.Equal(prefix + "c", AppVisitAnalyticsListManager.GetModelbyIpAddress("127.1.2.22").ClientId);
            // The three records cover two distinct IPs.
            Assert.Equal(2, AppVisitAnalyticsListManager.GetDistinctCount(m => m.ClientIP, m => m.ClientId.StartsWith(prefix)));
            var perIp = AppVisitAnalyticsListManager.GetDistinctEntity(m => m.ClientIP, m => m.ClientId.StartsWith(prefix), g => new { g.Key, Count = g.Count() });
            // Grouping by IP gives two records for the shared address.
            Assert.Equal(2, perIp.Single(g => g.Key == "127.1.2.21").Count);

            // the first record is two days old: clearing before yesterday removes only it
            var old = AppVisitAnalyticsListManager.GetModelbyId(ids[0]);
            // Backdates the first record by two days and saves it directly through the service
            // layer.
            old.AddTime = TimeHelper.Now.AddDays(-2);
            AppVisitAnalyticsListServices.Update(old);
            // Clearing records older than yesterday removes only the backdated one.
            Assert.True(AppVisitAnalyticsListManager.Clear(TimeHelper.Now.AddDays(-1)).success);
            Assert.Null(AppVisitAnalyticsListManager.GetModelbyId(ids[0]));
            Assert.NotNull(AppVisitAnalyticsListManager.GetModelbyId(ids[1]));

            AssertSuccess(Post("AppVisitAnalyticsListDelete", Form("id", ids[1] + "," + ids[2])));
            Assert.Equal(0, AppVisitAnalyticsListManager.GetCount(m => m.ClientId.StartsWith(prefix)));
            // The ID was deleted above, so the delete finds nothing and fails with the
            // no-selection message.
            AssertFailure(Post("AppVisitAnalyticsListDelete", Form("id", ids[1].ToString())), "请选择要删除的信息！");
            // A request with no id fails earlier, with a different message.
            AssertFailure(Post("AppVisitAnalyticsListDelete", Form()), "请选择要操作的信息");
        }
    }
}
