/*
 * Holds the visit-logging settings taken from the site configuration and decides from a URL's file
 * extension whether a visit is skipped. It also maps a country name into a two-way group used for
 * province statistics.
 */
using System;
using System.IO;
using System.Linq;

namespace Lanravia
{
    /// <summary>
    /// 访问记录设置
    /// </summary>
    public class VisitAnalyticsConfig
    {
        /// <summary>
        /// 是否记录Api访问
        /// </summary>
        public bool EnableLogApi { get; set; } = true;
        /// <summary>
        /// 不记录的文件扩展名，如 .js
        /// </summary>
        public string[] RefuseExtensions { get; set; } = new string[0];
    }
}

namespace Lanravia.BLL
{
    public static class VisitAnalyticsConfigManager
    {
        public static VisitAnalyticsConfig GetConfigByCache()
        {
            return WebConfigManager.GetConfigByCache().VisitAnalytics;
        }

        /// <summary>
        /// 该网址的文件类型是否不记录
        /// </summary>
        public static bool IsRefuseToRecord(string url)
        {
            // The query string is cut off before taking the extension, so /js/app.js?v=2 yields
            // .js. A null URL or one without an extension gives an empty extension and is never
            // refused; matching ignores case, so .JS matches a configured .js.
            var extension = Path.GetExtension((url ?? "").Split('?')[0]);
            return extension.Length > 0 && GetConfigByCache().RefuseExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase);
        }
    }

    public static class VisitAnalyticsDayProvinceGroupManager
    {
        /// <summary>
        /// 国家分组：中国，否则为海外
        /// </summary>
        public static string GetCountryGroup(string country)
        {
            // Null and empty both become the empty string, 中国 is returned as is, and any other
            // non-empty name becomes 海外.
            return string.IsNullOrEmpty(country) || country == "中国" ? country ?? "" : "海外";
        }
    }
}
