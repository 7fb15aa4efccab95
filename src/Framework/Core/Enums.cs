/*
 * Declares the enums used by forms, grids, app settings and Bluetooth settings; most members carry
 * a Description attribute as their display label. RegexEnum members also carry a regular
 * expression through RegexPatternAttribute, read back by GetPattern. Several form and grid enums
 * contain members that differ only in case; these are distinct values because enum names are case
 * sensitive.
 */
using System;
using System.ComponentModel;

namespace Lanravia.Enum
{
    /// <summary>
    /// App操作系统
    /// </summary>
    public enum AppOsType
    {
        /// <summary>
        /// Explicit zero makes the first member the default value of an uninitialized field.
        /// </summary>
        [Description("未知")] none = 0,
        [Description("安卓")] android,
        [Description("苹果")] ios
    }

    /// <summary>
    /// App包类型
    /// </summary>
    public enum AppPackageType
    {
        [Description("整包更新")] AllApp = 0
    }

    /// <summary>
    /// 蓝牙命令类型
    /// </summary>
    public enum BlueCommandType
    {
        [Description("默认")] Default = 0,
        [Description("命令")] Command,
        [Description("子命令")] ChildCommand
    }

    /// <summary>
    /// 蓝牙自动连接类型
    /// </summary>
    public enum BluetoothConnectType
    {
        [Description("不自动连接")] None = 0
    }

    /// <summary>
    /// 蓝牙反馈类型
    /// </summary>
    public enum BluetoothFeedbackType
    {
        [Description("无反馈")] None = 0
    }

    /// <summary>
    /// 表单控件类型
    /// </summary>
    public enum DoNetControl
    {
        [Description("文本输入")] TextInput = 0,
        [Description("文本框")] TextBox,
        /// <summary>
        /// Differs from TextBox only by case, so a string lookup must be case sensitive to reach
        /// this member rather than TextBox.
        /// </summary>
        [Description("文本框(小写)")] textBox,
        [Description("文本")] text,
        [Description("输入框")] input,
        [Description("整数输入框")] IntegerTextBox,
        [Description("富文本")] InputHtml,
        [Description("下拉选择")] Select,
        [Description("下拉选择(小写)")] select,
        [Description("查询下拉选择")] SelectQuery,
        [Description("下拉列表")] DropDownList,
        [Description("下拉列表(小写)")] dropDownList,
        [Description("枚举选择")] EnumSelect,
        [Description("是否")] Bool,
        [Description("分隔选择")] split,
        [Description("日期时间")] datatime,
        [Description("日期")] data,
        [Description("时间")] DateTime
    }

    /// <summary>
    /// 字段验证方式
    /// </summary>
    public enum FormValidType
    {
        [Description("长度")] length = 0,
        [Description("文本")] Text,
        [Description("长度范围")] LengthRange,
        [Description("整数")] StringIsInt
    }

    /// <summary>
    /// 正则规则，每项带有其表达式
    /// </summary>
    public enum RegexEnum
    {
        [Description("无")] none = 0,
        /// <summary>
        /// Accepts an optional leading minus followed by digits only, e.g. -42 matches but 4.2 does
        /// not.
        /// </summary>
        [Description("数字"), RegexPattern(@"^-?\d+$")] Number,
        [Description("字母"), RegexPattern(@"^[A-Za-z]+$")] Letter,
        [Description("十六进制"), RegexPattern(@"^[0-9A-Fa-f]+$")] Hex,
        [Description("邮箱"), RegexPattern(@"^[\w.+-]+@[\w-]+(\.[\w-]+)+$")] Email,
        [Description("网址"), RegexPattern(@"^https?://\S+$")] Url,
        /// <summary>
        /// Requires exactly 11 digits starting with 1.
        /// </summary>
        [Description("手机号"), RegexPattern(@"^1\d{10}$")] Mobile
    }

    /// <summary>
    /// 正则规则的表达式
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class RegexPatternAttribute : Attribute
    {
        public RegexPatternAttribute(string pattern) { Pattern = pattern; }
        public string Pattern { get; }
    }

    public static class RegexEnumExtensions
    {
        /// <summary>
        /// 获取正则规则的表达式
        /// </summary>
        public static string GetPattern(this RegexEnum value)
        {
            // Looks up the field named after the value. An undefined value such as (RegexEnum)99
            // has no field, and none has no attribute, so both return an empty string.
            var field = typeof(RegexEnum).GetField(value.ToString());
            return (field == null ? null : (RegexPatternAttribute)Attribute.GetCustomAttribute(field, typeof(RegexPatternAttribute)))?.Pattern ?? "";
        }
    }

    /// <summary>
    /// 表格行按钮类型
    /// </summary>
    public enum GridColumnButtonType
    {
        /// <summary>
        /// These grid enums have no Description attributes, so Lanravia_GetDescription falls back
        /// to their member names.
        /// </summary>
        edit = 0,
        gridColumnButton,
        MoveDown,
        Edit
    }

    /// <summary>
    /// 表格按钮类型
    /// </summary>
    public enum GridButtonType
    {
        separator01 = 0,
        delete,
        jsFun,
        gridButton,
        gridCheckButton,
        Default,
        Ajax
    }
}
