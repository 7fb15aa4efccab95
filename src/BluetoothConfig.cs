using System;
using Lanravia.Enum;
using Lanravia.Models;

// ReSharper disable InconsistentNaming


namespace Lanravia
{
    /// <summary>
    ///     蓝牙配置表
    /// </summary>
    [Serializable]
    public class BluetoothConfig : IModels
    {
        /// <summary>
        ///     ID
        /// </summary>
        public long ID { get; set; }


        /// <summary>
        /// Defaults to false. The string members of this class start as empty rather than null, and
        /// AddTime and LastTime take TimeHelper.Now when the object is constructed. A fresh
        /// instance therefore carries its creation time in both fields until they are overwritten.
        /// </summary>
        public bool IsUseWebsiteNavigateTo { get; set; }

        /// <summary>
        ///     网站域名
        /// </summary>
        public string Website { get; set; } = string.Empty;

        /// <summary>
        ///     网站地址
        /// </summary>
        public string WebsiteUrl { get; set; } = string.Empty;

        /// <summary>
        ///     自动连接类型
        /// </summary>
        public BluetoothConnectType AutoConnect { get; set; }

        /// <summary>
        ///     反馈类型
        /// </summary>
        public BluetoothFeedbackType Feedback { get; set; }

        /// <summary>
        ///     初始化命令发送次数
        /// </summary>
        public int InitCommandTimes { get; set; }

        /// <summary>
        ///     开启设置按钮
        /// </summary>
        public bool IsDeviceSettingEnabled { get; set; }

        /// <summary>
        ///     显示设备名称
        /// </summary>
        public bool IsShowDeviceName { get; set; }


        /// <summary>
        ///     显示设备地址
        /// </summary>
        public bool IsShowDeviceAddr { get; set; }

        /// <summary>
        ///     显示设备模式
        /// </summary>
        public bool IsShowDeviceMode { get; set; }

        /// <summary>
        ///     添加时间
        /// </summary>
        public DateTime AddTime { get; set; } = TimeHelper.Now;

        /// <summary>
        ///     添加者IP
        /// </summary>
        public string AddIp { get; set; } = string.Empty;

        /// <summary>
        ///     修改时间
        /// </summary>
        public DateTime LastTime { get; set; } = TimeHelper.Now;

        /// <summary>
        ///     修改者IP
        /// </summary>
        public string LastIp { get; set; } = string.Empty;
    }
}
