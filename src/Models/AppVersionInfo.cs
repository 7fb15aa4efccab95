using System;
using Lanravia;
using Lanravia.Enum;

namespace Lanravia.Models
{
    /// <summary>
    /// App version record. String fields start as empty strings rather than null, and AddTime and
    /// LastTime are both read from TimeHelper.Now when the object is constructed, so a new record
    /// carries a time even if none is set. IsSue, IsSilence and IsForce all start false. Nothing
    /// here keeps the numeric VersionCode in step with the text Version.
    /// </summary>
    [Serializable]
    public class AppVersionInfo : IModels
    {
        /// <summary>
        /// ID
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// 版本序号
        /// </summary>
        public long VersionCode { get; set; }
        /// <summary>
        /// 渠道
        /// </summary>
        public string Channel { get; set; } = string.Empty;
        /// <summary>
        /// 显示标题
        /// </summary>
        public string Title { get; set; } = string.Empty;
        /// <summary>
        /// 版本号
        /// </summary>
        public string Version { get; set; } = string.Empty;
        /// <summary>
        /// App操作系统
        /// </summary>
        public AppOsType AppOs { get; set; }
        /// <summary>
        /// App包类型
        /// </summary>
        public AppPackageType AppPackageType { get; set; }
        /// <summary>
        /// 下载地址完整网址
        /// </summary>
        public string Url { get; set; } = string.Empty;
        /// <summary>
        /// 日志内容
        /// </summary>
        public string Content { get; set; } = string.Empty;
        /// <summary>
        /// 是否发行
        /// </summary>
        public bool IsSue { get; set; } = false;
        /// <summary>
        /// 是否静默
        /// </summary>
        public bool IsSilence { get; set; } = false;
        /// <summary>
        /// 是否强制
        /// </summary>
        public bool IsForce { get; set; }
        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime AddTime { get; set; } = TimeHelper.Now;
        /// <summary>
        /// 发布IP
        /// </summary>
        public string AddIp { get; set; } = string.Empty;
        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime LastTime { get; set; } = TimeHelper.Now;
        /// <summary>
        /// 最后更新IP
        /// </summary>
        public string LastIp { get; set; } = string.Empty;
    }
}
