using Lanravia.Enum;
using Lanravia.Models;
using System.Collections.Generic;
namespace Lanravia
{
    /// <summary>
    /// 蓝牙系列信息
    /// </summary>
    [System.Serializable]
    public class BluetoothSeriesInfoType
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string title { get; set; } = string.Empty;
        /// <summary>
        /// 型号列表
        /// </summary>
        public List<BluetoothInfoType> list { get; set; } = new List<BluetoothInfoType>();
    }
    /// <summary>
    /// 蓝牙信息
    /// </summary>
    [System.Serializable]
    public class BluetoothInfoType
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; } = string.Empty;
        /// <summary>
        /// 图片
        /// </summary>
        public string image { get; set; } = string.Empty;
        /// <summary>
        /// 详情地址
        /// </summary>
        public string detailUrl { get; set; } = string.Empty;
        /// <summary>
        /// 产品ID
        /// </summary>
        public string productID { get; set; } = string.Empty;
        /// <summary>
        /// 连接服务UUID
        /// </summary>
        public string serviceUUID { get; set; } = string.Empty;
        /// <summary>
        /// 100%电量读写命令配置
        /// </summary>
        public ReturnBluetoothCommand battery { get; set; }
        /// <summary>
        /// 关机读写命令配置
        /// </summary>
        public ReturnBluetoothCommand shutdown { get; set; }
        /// <summary>
        /// 播放/暂停读写命令配置
        /// </summary>
        public ReturnBluetoothCommand playorpause { get; set; }
        /// <summary>
        /// 上一首/快退读写命令配置
        /// </summary>
        public ReturnBluetoothCommand previous { get; set; }
        /// <summary>
        /// 下一首/快进读写命令配置
        /// </summary>
        public ReturnBluetoothCommand next { get; set; }
        /// <summary>
        /// 广播读写命令配置
        /// </summary>
        public ReturnBluetoothCommand broadcast { get; set; }
        /// <summary>
        /// 双连读写命令配置
        /// </summary>
        public ReturnBluetoothCommand doubleconnect { get; set; }
        /// <summary>
        /// 音量读写命令配置
        /// </summary>
        public ReturnBluetoothCommand volume { get; set; }
        /// <summary>
        /// 模式命令配置
        /// </summary>
        public ReturnBluetoothCommand mode { get; set; }
        /// <summary>
        /// 静音命令配置
        /// </summary>
        public ReturnBluetoothCommand mute { get; set; }
        /// <summary>
        /// 蓝牙录音
        /// </summary>
        public ReturnRecordBluetoothCommand record { get; set; }
        /// <summary>
        /// 发送的自定义命令
        /// </summary>
        public List<ReturnBluetoothCommand> commands { get; set; } = new List<ReturnBluetoothCommand>();
    }
    /// <summary>
    /// 返回前端的蓝牙命令
    /// </summary>
    [System.Serializable]
    public class ReturnBluetoothCommand
    {
        /// <summary>
        /// 类型
        /// <para>蓝牙命令类型枚举</para>
        /// </summary>
        public int type = 0;
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; } = string.Empty;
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
        /// 位置
        /// </summary>
        public int columns { get; set; }
        /// <summary>
        /// 颜色
        /// </summary>
        public string color { get; set; } = string.Empty;
        /// <summary>
        /// 背景颜色
        /// </summary>
        public string backgroundColor { get; set; } = string.Empty;
        /// <summary>
        /// 向蓝牙发送的命令
        /// </summary>
        public string sendCommand { get; set; } = string.Empty;
        /// <summary>
        /// 多语言
        /// </summary>
        public Dictionary<string, string> langs { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// 是否显示名称
        /// </summary>
        public bool isDisplayName { get; set; } = true;
        /// <summary>
        /// 是否显示描述
        /// </summary>
        public bool isDisplayDescription { get; set; } = true;
        /// <summary>
        /// 描述
        /// </summary>
        public string description { get; set; } = string.Empty;
        /// <summary>
        /// 多语言
        /// </summary>
        public Dictionary<string, string> descriptionLangs { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// 向蓝牙发送的读命令
        /// </summary>
        public string readCommand { get; set; } = string.Empty;
        /// <summary>
        /// 读取的命令值开始的位置
        /// </summary>
        public string valueStart { get; set; } = string.Empty;
        /// <summary>
        /// 选中时颜色
        /// </summary>
        public string selectColor { get; set; } = string.Empty;
        /// <summary>
        /// 选中时背景颜色
        /// </summary>
        public string selectBackgroundColor { get; set; } = string.Empty;
        /// <summary>
        /// 列表型
        /// </summary>
        public List<ReturnBluetoothCommand> list { get; set; } = new List<ReturnBluetoothCommand>();
    }
    /// <summary>
    /// 返回前端的蓝牙录音命令
    /// </summary>
    [System.Serializable]
    public class ReturnRecordBluetoothCommand
    {
        /// <summary>
        /// 类型（5）
        /// </summary>
        public int type = 5;
        /// <summary>
        /// 是否显示名称
        /// </summary>
        public bool isDisplayName { get; set; } = true;
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; } = string.Empty;
        /// <summary>
        /// 多语言
        /// </summary>
        public Dictionary<string, string> langs { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// 是否显示描述
        /// </summary>
        public bool isDisplayDescription { get; set; } = true;
        /// <summary>
        /// 描述
        /// </summary>
        public string description { get; set; } = string.Empty;
        /// <summary>
        /// 多语言
        /// </summary>
        public Dictionary<string, string> descriptionLangs { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// 样式名称
        /// </summary>
        public string className { get; set; } = string.Empty;
        /// <summary>
        /// 颜色
        /// </summary>
        public string color { get; set; } = string.Empty;
        /// <summary>
        /// 背景颜色
        /// </summary>
        public string backgroundColor { get; set; } = string.Empty;
        /// <summary>
        /// 向蓝牙发送的读命令
        /// </summary>
        public string readCommand { get; set; } = string.Empty;
        /// <summary>
        /// 读取的命令值开始的位置
        /// </summary>
        public string valueStart { get; set; } = string.Empty;
        /// <summary>
        /// 选中时颜色
        /// </summary>
        public string selectColor { get; set; } = string.Empty;
        /// <summary>
        /// 选中时背景颜色
        /// </summary>
        public string selectBackgroundColor { get; set; } = string.Empty;
        /// <summary>
        /// 停止录音
        /// </summary>
        public ReturnBluetoothCommand stop { get; set; }
        /// <summary>
        /// 开始录音
        /// </summary>
        public ReturnBluetoothCommand start { get; set; }
        /// <summary>
        /// 暂停录音
        /// </summary>
        public ReturnBluetoothCommand pause { get; set; }
        /// <summary>
        /// 继续录音
        /// </summary>
        public ReturnBluetoothCommand resume { get; set; }
        /// <summary>
        /// 播放录音
        /// </summary>
        public ReturnBluetoothCommand play { get; set; }
        /// <summary>
        /// 退出
        /// </summary>
        public ReturnBluetoothCommand quit { get; set; }
    }
}
