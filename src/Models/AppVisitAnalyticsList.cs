using System;
using Lanravia;
using Lanravia.Enum;

namespace Lanravia.Models
{
    /// <summary>
    /// App访问统计
    /// </summary>
    [Serializable]
    public class AppVisitAnalyticsList : IModels
    {
        /// <summary>
        /// ID
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// HttpCode
        /// </summary>
        public int HttpCode { get; set; }
        /// <summary>
        /// 客户端ID
        /// </summary>
        public string ClientId { get; set; } = string.Empty;
        /// <summary>
        /// 客户端IP
        /// </summary>
        public string ClientIP { get; set; } = string.Empty;
        /// <summary>
        /// 渠道
        /// </summary>
        public string Channel { get; set; } = string.Empty;
        /// <summary>
        /// 服务商
        /// </summary>
        public string ISP { get; set; } = string.Empty;
        /// <summary>
        /// 国家
        /// </summary>
        public string CountryGroup { get; set; } = string.Empty;
        /// <summary>
        ///	国家
        /// </summary>
        public string Country { get; set; } = string.Empty;
        /// <summary>
        /// 省份分组
        /// </summary>
        public string ProvinceGroup { get; set; } = string.Empty;
        /// <summary>
        /// 省份
        /// </summary>
        public string Province { get; set; } = string.Empty;
        /// <summary>
        /// 城市
        /// </summary>
        public string City { get; set; } = string.Empty;
        /// <summary>
        /// 操作系统
        /// </summary>
        public string OperatingSystem { get; set; } = string.Empty;
        /// <summary>
        /// 操作系统版本
        /// </summary>
        public string OperatingSystemVersion { get; set; } = string.Empty;
        /// <summary>
        /// 当前页面
        /// </summary>
        public string PageUrl { get; set; } = string.Empty;
        /// <summary>
        /// 配套类型
        /// </summary>
        public AppOsType AppOsType { get; set; } = AppOsType.none;
        /// <summary>
        /// 呈现时间
        /// </summary>
        public long RenderDuration { get; set; } = -1;
        /// <summary>
        /// 版本号
        /// </summary>
        public long VersionCode { get; set; }
        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime AddTime { get; set; } = DateTime.Now;
    }
}
