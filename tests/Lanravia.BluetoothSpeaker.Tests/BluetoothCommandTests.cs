/*
 * Tests the admin actions for command field settings and for the commands those settings validate,
 * plus the by-type choice lookups. Field settings are tied to a command type and a title and are
 * ordered by Pid. A command posted under a type is checked against that type's field settings: a
 * required field rejects an empty value with its OnShow text, and a ValidList pattern uses its
 * ValidError text. The second test removes its Command-type fields in a finally block so their
 * rules do not reach later tests that share the database. Each test uses a Unique tag, so rows
 * from other tests do not affect its counts.
 */
using Lanravia.BLL;
using Lanravia.Enum;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Lanravia.BluetoothSpeaker.Tests.TestHost;

namespace Lanravia.BluetoothSpeaker.Tests
{
    /// <summary>Jobs 5, 6 and 10: command field settings, the commands edited through them, and command choices.</summary>
    public class BluetoothCommandTests
    {
        /// <summary>
        /// Builds a field-settings form for a type, field name, title and Pid, with fixed defaults
        /// for the control and the validation type. Extra values come as key/value pairs and
        /// overwrite those defaults.
        /// </summary>
        private static Dictionary<string, string> Field(BlueCommandType type, string name, string title, string pid, params string[] more)
        {
            var form = Form("BlueCommandType", type.ToString(), "Title", title, "Name", name, "DoNetControl", "text", "Pid", pid, "FormValidType", "length");
            // The extra values are read in pairs, so an odd count throws on the missing value.
            for (int i = 0; i < more.Length; i += 2) form[more[i]] = more[i + 1];
            return form;
        }

        /// <summary>
        /// Reads the new row's ID from data.ID of an add result; this throws if the action failed
        /// and returned no data.
        /// </summary>
        private static long Id(JObject result) => (long)result["data"]["ID"];

        [Fact]
        public void CommandFieldSettingsAddEditListCopyDelete()
        {
            // The random title groups every field in this test, so the list, copy and delete
            // checks below see only these rows.
            var title = Unique("f");
            var first = Post("BluetoothCommandConfigAdd", Field(BlueCommandType.Default, "className", title, "1"));
            AssertSuccess(first);
            var second = Post("BluetoothCommandConfigAdd", Field(BlueCommandType.Default, "color", title, "2"));
            AssertSuccess(second);
            // The type, title and name match the second field, so the duplicate check rejects it
            // even though the Pid differs.
            AssertFailure(Post("BluetoothCommandConfigAdd", Field(BlueCommandType.Default, "color", title, "3")), "该目录已存在该字段信息!");
            // webId 2 names a site that does not exist, so the add fails before the field itself
            // is checked.
            AssertFailure(Post("BluetoothCommandConfigAdd", Field(BlueCommandType.Default, "image", title, "3"), webId: "2"), "当前目录不存在，请刷新后再试！");
            AssertFailure(Post("BluetoothCommandConfigAdd", Field(BlueCommandType.Default, "image", "", "3")), "标题不能留空");
            // A negative Pid falls outside the range 0 to long.MaxValue that the message quotes.
            AssertFailure(Post("BluetoothCommandConfigAdd", Field(BlueCommandType.Default, "image", title, "-1")), "排序请输入[0-" + long.MaxValue + "]之间的数字");
            // A Hex pattern without a ValidError text is rejected, because the pattern would have
            // no message to show.
            AssertFailure(Post("BluetoothCommandConfigAdd", Field(BlueCommandType.Default, "image", title, "3", "ValidList", "Hex")), "请输入正则错误提示!");

            // The edit keeps the first field's name but moves it to Pid 5 and makes it required.
            var edit = Field(BlueCommandType.Default, "className", title, "5", "IsRequired", "true", "id", Id(first).ToString());
            AssertSuccess(Post("BluetoothCommandConfigEdit", edit));
            var row = BluetoothCommandConfigManager.GetModelbyId(Id(first));
            Assert.Equal((5L, true), (row.Pid, row.IsRequired));
            // Renaming the first field to "color" collides with the second field under the same
            // type and title.
            AssertFailure(Post("BluetoothCommandConfigEdit", Field(BlueCommandType.Default, "color", title, "5", "id", Id(first).ToString())), "该目录已存在该字段信息!");

            // listed by type and title, in field order (Pid)
            var list = Post("BluetoothCommandConfigList", Form("BlueCommandType", "Default", "Title", title))["data"];
            // color (Pid 2) now sorts before className (Pid 5), so the list follows Pid and not
            // insertion order.
            Assert.Equal(new[] { "color", "className" }, list["rows"].Select(r => (string)r["cell"]["Name"]));
            // The required flag is shown as a display label, not as a boolean.
            Assert.Equal("必填", (string)list["rows"][1]["cell"]["IsRequired"]);

            // Copying two IDs adds one new row for each, so four distinct IDs share the title
            // afterwards.
            AssertSuccess(Post("BluetoothCommandConfigCopy", Form("id", Id(first) + "," + Id(second))));
            var ids = BluetoothCommandConfigManager.GetAllList(0, m => m.Title == title).Select(m => m.ID).ToList();
            Assert.Equal(4, ids.Distinct().Count());
            AssertSuccess(Post("BluetoothCommandConfigDelete", Form("id", string.Join(",", ids))));
            Assert.Equal(0, BluetoothCommandConfigManager.GetCount(m => m.Title == title));
            // The ID was deleted just above, so nothing is found to delete and the action reports
            // that no item was chosen.
            AssertFailure(Post("BluetoothCommandConfigDelete", Form("id", Id(first).ToString())), "请选择要删除的信息！");
        }

        [Fact]
        public void CommandsUseTheirTypesFieldsAndAreOrderedCopiedAndDeleted()
        {
            var tag = Unique("c");
            var fields = new[]
            {
                Post("BluetoothCommandConfigAdd", Field(BlueCommandType.Command, "Title", "备注", "1", "IsRequired", "true", "OnShow", "请输入备注")),
                Post("BluetoothCommandConfigAdd", Field(BlueCommandType.Command, "name", "名称", "2")),
                Post("BluetoothCommandConfigAdd", Field(BlueCommandType.Command, "sendCommand", "发送指令", "3", "ValidList", "Hex", "ValidError", "发送指令应为十六进制")),
            };
            // The finally block deletes these Command-type fields even if an assertion fails, so
            // their rules do not apply to later tests.
            try
            {
                // Builds a Command-type form in which only the title and the sendCommand value
                // change between calls.
                Dictionary<string, string> Command(string title, string send) => Form("type", "Command", "Title", title, "name", "volume", "sendCommand", send);
                AssertFailure(Post("BluetoothCommandAdd", Command("", "AA01")), "请输入备注");
                // "zz" is not hexadecimal, so the pattern from the sendCommand field rejects it.
                AssertFailure(Post("BluetoothCommandAdd", Command(tag + "-1", "zz")), "发送指令应为十六进制");
                var first = Post("BluetoothCommandAdd", Command(tag + "-1", "AA01"));
                AssertSuccess(first);
                var second = Post("BluetoothCommandAdd", Command(tag + "-2", ""));
                AssertSuccess(second); // an optional field may be left empty; its pattern checks only a value
                Assert.Equal("", BluetoothCommandManager.GetModelbyId(Id(second)).sendCommand);

                // The edit reuses the first command's title and changes only sendCommand, to AA03.
                var edit = Command(tag + "-1", "AA03");
                edit["id"] = Id(first).ToString();
                AssertSuccess(Post("BluetoothCommandEdit", edit));
                Assert.Equal("AA03", BluetoothCommandManager.GetModelbyId(Id(first)).sendCommand);

                // newest first; moving the first (older) one up puts it on top
                long[] Order() => Post("BluetoothCommandList", Form("Title", tag, "type", "Command"))["data"]["rows"].Select(r => (long)r["id"]).ToArray();
                Assert.Equal(new[] { Id(second), Id(first) }, Order());
                // move=true moves the first command up within the same title filter, so it now
                // lists above the second.
                AssertSuccess(Post("BluetoothCommandMove", Form("id", Id(first).ToString(), "move", "true", "Title", tag)));
                Assert.Equal(new[] { Id(first), Id(second) }, Order());
                // move=false moves it back down, which restores the original order.
                AssertSuccess(Post("BluetoothCommandMove", Form("id", Id(first).ToString(), "move", "false", "Title", tag)));
                Assert.Equal(new[] { Id(second), Id(first) }, Order());
                // Resetting the order of these two IDs leaves the second command's SortTime
                // exactly one second after the first's, and the test checks that gap.
                AssertSuccess(Post("BluetoothCommandResetOrder", Form("id", Id(first) + "," + Id(second))));
                Assert.Equal(1, (BluetoothCommandManager.GetModelbyId(Id(second)).SortTime - BluetoothCommandManager.GetModelbyId(Id(first)).SortTime).TotalSeconds);

                // status=true sets isDisplayName on the command, and the next line reads it back
                // from the database.
                AssertSuccess(Post("BluetoothCommandIsDisplayName", Form("id", Id(first).ToString(), "status", "true")));
                Assert.True(BluetoothCommandManager.GetModelbyId(Id(first)).isDisplayName);
                // ID 0 matches no command, so the flag change fails.
                AssertFailure(Post("BluetoothCommandIsDisplayName", Form("id", "0", "status", "true")), "获取信息失败！");

                AssertSuccess(Post("BluetoothCommandCopy", Form("id", Id(first).ToString())));
                // The query matches the original first command and its copy, so both IDs are
                // counted and both are deleted below.
                var copies = BluetoothCommandManager.GetAllList(0, m => m.Title == tag + "-1");
                Assert.Equal(2, copies.Select(m => m.ID).Distinct().Count());
                // ID 0 selects nothing to copy.
                AssertFailure(Post("BluetoothCommandCopy", Form("id", "0")), "请选择要复制的信息！");

                // Deletes the original, its copy and the second command, which leaves no command
                // whose title starts with the tag.
                AssertSuccess(Post("BluetoothCommandDelete", Form("id", string.Join(",", copies.Select(m => m.ID).Append(Id(second))))));
                Assert.Equal(0, BluetoothCommandManager.GetCount(m => m.Title.StartsWith(tag)));
            }
            finally
            {
                BluetoothCommandConfigManager.DeleteList(fields.Select(Id).ToList(), 1);
            }
        }

        [Fact]
        public void CommandChoicesByType()
        {
            // Inserts one child command and one default command under the same tag to check that
            // choices are filtered by type.
            var tag = Unique("choice");
            BluetoothCommandManager.Insert(new Models.BluetoothCommand { Title = tag + "-child" }, 1, BlueCommandType.ChildCommand);
            var childId = BluetoothCommandManager.GetAllList(1, m => m.Title == tag + "-child").Single().ID;
            BluetoothCommandManager.Insert(new Models.BluetoothCommand { Title = tag + "-default" }, 1, BlueCommandType.Default);
            var choices = BluetoothCommandManager.GetDictionary(BlueCommandType.ChildCommand);
            // The choices map a command ID, written as a string, to its title.
            Assert.Equal(tag + "-child", choices[childId.ToString()]);
            // The default command must not appear among the child-command choices.
            Assert.DoesNotContain(tag + "-default", choices.Values);
            var columns = BluetoothCommandManager.GetColumnList();
            Assert.Contains("sendCommand", columns.Keys);
            // The column list includes editable fields such as sendCommand but leaves out ID.
            Assert.DoesNotContain("ID", columns.Keys);
        }
    }
}
