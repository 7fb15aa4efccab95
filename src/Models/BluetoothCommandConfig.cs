using System;
using Lanravia;

namespace Lanravia.Models
{
    /// <summary>
    /// 蓝牙指令配置实体类
    /// </summary>
    [Serializable]
    public class BluetoothCommandConfig : IModels
    {
        /// <summary>
        /// ID
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// 配置名字
        /// </summary>
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// 配置标题
        /// </summary>
        public string Title { get; set; } = string.Empty;
        /// <summary>
        /// 配置蓝牙命令类型
        /// </summary>
        public Lanravia.Enum.BlueCommandType BlueCommandType { get; set; }
        /// <summary>
        /// 表单控件类型
        /// </summary>
        public Lanravia.Enum.DoNetControl DoNetControl { get; set; } = Lanravia.Enum.DoNetControl.TextInput;
        /// <summary>
        /// 控件参数(网址 or @Blue[CloudBlue] or ${pop_web_url})
        /// </summary>
        public string Param { get; set; } = string.Empty;
        /// <summary>
        /// 默认值
        /// </summary>
        public string DefaultValue { get; set; } = string.Empty;
        /// <summary>
        /// 父节点ID
        /// </summary>
        public long Pid { get; set; } = 0;
        /// <summary>
        /// 显示条件(类似样式控制)
        /// </summary>
        public string OnShow { get; set; } = string.Empty;
        /// <summary>
        /// 显示状态
        /// </summary>
        public bool IsDisplay { get; set; } = true;
        /// <summary>
        /// 禁用状态
        /// </summary>
        public bool IsDisabled { get; set; } = false;
        /// <summary>
        /// 是否对字段进行必填性验证
        /// </summary>
        public bool IsRequired { get; set; } = false;
        /// <summary>
        /// 数据的最小值
        /// </summary>
        public string MinLength { get; set; } = long.MinValue.ToString();
        /// <summary>
        /// 数据的最大值
        /// </summary>
        public string MaxLength { get; set; } = long.MaxValue.ToString();
        /// <summary>
        /// 数据长度错误提示
        /// </summary>
        public string LengthError { get; set; } = string.Empty;
        /// <summary>
        /// 字段验证方式
        /// </summary>
        public Lanravia.Enum.FormValidType FormValidType { get; set; }
        /// <summary>
        /// 字段的Reg表达式
        /// </summary>
        public Lanravia.Enum.RegexEnum ValidList { get; set; }
        /// <summary>
        /// 验证错误提示
        /// </summary>
        public string ValidError { get; set; } = string.Empty;
        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime AddTime { get; set; } = TimeHelper.Now;
        /// <summary>
        /// 添加IP
        /// </summary>
        public string AddIp { get; set; } = string.Empty;
    }
}
