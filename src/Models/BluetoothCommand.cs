using System;
using Lanravia;
using Lanravia.Enum;

namespace Lanravia.Models
{
    /// <summary>
    /// 蓝牙命令
    /// </summary>
    [Serializable]
    public class BluetoothCommand : IModels
    {
        /// <summary>
        /// ID
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// 命令类型
        /// </summary>
        public BlueCommandType type { get; set; } = BlueCommandType.Command;
        /// <summary>
        /// 备注
        /// </summary>
        public string Title { get; set; } = string.Empty;
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; } = string.Empty;
        /// <summary>
        /// 是否显示名称
        /// </summary>
        public bool isDisplayName { get; set; }
        /// <summary>
        /// 是否显示描述
        /// </summary>
        public bool isDisplayDescription { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string description { get; set; } = string.Empty;
        /// <summary>
        /// 描述多语言
        /// </summary>
        public string descriptionLangs { get; set; } = string.Empty;
        /// <summary>
        /// 样式名称
        /// </summary>
        public string className { get; set; } = string.Empty;
        /// <summary>
        /// 图片地址
        /// </summary>
        public string image { get; set; } = string.Empty;
        /// <summary>
        /// 选中时图片地址
        /// </summary>
        public string selectImage { get; set; } = string.Empty;
        /// <summary>
        /// 颜色
        /// </summary>
        public string color { get; set; } = string.Empty;
        /// <summary>
        /// 背景颜色
        /// </summary>
        public string backgroundColor { get; set; } = string.Empty;
        /// <summary>
        /// 选中时颜色
        /// </summary>
        public string selectColor { get; set; } = string.Empty;
        /// <summary>
        /// 选中时背景颜色
        /// </summary>
        public string selectBackgroundColor { get; set; } = string.Empty;
        /// <summary>
        /// 向蓝牙发送的命令
        /// </summary>
        public string sendCommand { get; set; } = string.Empty;
        /// <summary>
        /// 向蓝牙发送的读命令
        /// </summary>
        public string readCommand { get; set; } = string.Empty;
        /// <summary>
        /// 读取的命令值开始的位置
        /// </summary>
        public string valueStart { get; set; } = string.Empty;
        /// <summary>
        /// 名称多语言
        /// </summary>
        public string langs { get; set; } = string.Empty;
        /// <summary>
        /// 位置
        /// </summary>
        public int columns { get; set; }
        /// <summary>
        /// 子命令ID列表(如1,2)
        /// </summary>
        public string list { get; set; } = string.Empty;
        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime AddTime { get; set; } = TimeHelper.Now;
        /// <summary>
        /// 添加IP
        /// </summary>
        public string AddIp { get; set; } = string.Empty;
        /// <summary>
        /// 排序时间
        /// </summary>
        public DateTime SortTime { get; set; } = TimeHelper.Now;
        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime LastTime { get; set; } = TimeHelper.Now;
        /// <summary>
        /// 最后更新IP
        /// </summary>
        public string LastIp { get; set; } = string.Empty;
        /// <summary>
        /// 扩展文本1
        /// </summary>
        public string Text1 { get; set; } = string.Empty;
        /// <summary>
        /// 扩展文本2
        /// </summary>
        public string Text2 { get; set; } = string.Empty;
        /// <summary>
        /// 扩展文本3
        /// </summary>
        public string Text3 { get; set; } = string.Empty;
        /// <summary>
        /// 扩展文本4
        /// </summary>
        public string Text4 { get; set; } = string.Empty;
        /// <summary>
        /// 扩展文本5
        /// </summary>
        public string Text5 { get; set; } = string.Empty;
        /// <summary>
        /// 扩展数字1
        /// </summary>
        public long Long1 { get; set; }
        /// <summary>
        /// 扩展数字2
        /// </summary>
        public long Long2 { get; set; }
        /// <summary>
        /// 扩展数字3
        /// </summary>
        public long Long3 { get; set; }
        /// <summary>
        /// 扩展数字4
        /// </summary>
        public long Long4 { get; set; }
        /// <summary>
        /// 扩展数字5
        /// </summary>
        public long Long5 { get; set; }
        /// <summary>
        /// 扩展数字6
        /// </summary>
        public long Long6 { get; set; }
    }
}
