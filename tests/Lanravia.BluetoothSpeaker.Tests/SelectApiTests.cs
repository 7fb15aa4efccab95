/*
 * Tests the child-command picker used in the admin forms. The test inserts three child commands
 * and one ordinary command under a unique key. It then reads the picker's route, and its API URL
 * under a temporary HttpContext. It fetches matches page by page through the API, and checks that
 * only child-command IDs are accepted and marked as selected.
 */
using Lanravia.BLL;
using Lanravia.Enum;
using Lanravia.Models;
using System.Linq;
using System.Net.Http;
using Xunit;
using static Lanravia.BluetoothSpeaker.Tests.TestHost;

namespace Lanravia.BluetoothSpeaker.Tests
{
    /// <summary>Job 7: the child-command picker.</summary>
    public class SelectApiTests
    {
        /// <summary>
        /// Inserts a command with the given title and type and returns the new ID from the result
        /// data.
        /// </summary>
        private static long Add(string title, BlueCommandType type)
        {
            return ((BluetoothCommand)BluetoothCommandManager.Insert(new BluetoothCommand { Title = title }, 1, type).data).ID;
        }

        [Fact]
        public void ChildCommandsAreSearchedPageByPageAndChecked()
        {
            var key = Unique("sel");
            var children = new[] { Add(key + "-a", BlueCommandType.ChildCommand), Add(key + "-b", BlueCommandType.ChildCommand), Add(key + "-c", BlueCommandType.ChildCommand) };
            var command = Add(key + "-command", BlueCommandType.Command);

            var picker = new BluetoothCommandSelectAjaxController();
            var route = picker.GetRegUrl();
            Assert.Equal("BluetoothCommandSelectAjax", route.Value);
            // GetApiUrl builds the URL from the current request and the site's SysPath, so a
            // temporary context holding webId=1 is set here and cleared once the URL is built.
            HttpContext.Current = new HttpContext(new HttpRequestMessage(HttpMethod.Get, "http://localhost/?webId=1"), "");
            HttpContext.Current.Items["WebInfoSysPath"] = WebInfoManager.GetModelbyCacheId(1).SysPath;
            picker.SetApiParams("webId=1");
            var url = picker.GetApiUrl();
            Assert.Equal("/selectapi/cmsBluetoothCommandSelectAjax?webId=1", url);
            HttpContext.Current = null;

            // Page 1 with limit 2 reports all 3 matches in total, with a page size of 2.
            var first = Send(HttpMethod.Get, url + "&keyWord=" + key + "&page=1&limit=2", Admin);
            AssertSuccess(first);
            Assert.Equal((3L, 2L), ((long)first["data"]["total"], (long)first["data"]["pageSize"]));
            // The first page lists children in reverse order of insertion, c then b, and labels
            // each with its ID and title.
            Assert.Equal(new[] { "[ID:" + children[2] + "][" + key + "-c]", "[ID:" + children[1] + "][" + key + "-b]" }, first["data"]["data"].Select(m => (string)m["name"]));
            // Page 2 holds the one remaining child, a.
            var second = Send(HttpMethod.Get, url + "&keyWord=" + key + "&page=2&limit=2", Admin)["data"]["data"];
            Assert.Equal(children[0].ToString(), (string)second.Single()["value"]);
            // The picker API rejects a request that carries no admin token.
            Assert.False((bool)Send(HttpMethod.Get, url + "&keyWord=" + key, null)["success"]);

            // HasItems is true only when every listed ID is a child command; adding the ordinary
            // command's ID makes it false.
            Assert.True(picker.HasItems(children[0] + "," + children[1]));
            Assert.False(picker.HasItems(children[0] + "," + command));
            Assert.True(picker.HasItem(children[2].ToString()));
            Assert.False(picker.HasItem(command.ToString()));
            // Of the two IDs given, only the child command comes back marked as selected.
            var chosen = picker.GetTitleSelectedList(children[0] + "," + command);
            Assert.Equal(children[0].ToString(), chosen.Single(m => m.selected).value);
        }
    }
}
