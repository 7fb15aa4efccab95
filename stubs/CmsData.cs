// Stand-in for the host CMS's own data (admins, sites, languages and texts, IP ranges, channels, articles):
// one file, cms.json beside the program, read once.
using System;
using System.Collections.Generic;
using System.IO;
using Lanravia.Models;
using Newtonsoft.Json;

namespace Lanravia
{
    /// <summary>
    /// 宿主CMS数据（cms.json）
    /// </summary>
    public class CmsData
    {
        private static readonly Lazy<CmsData> current = new Lazy<CmsData>(() =>
            JsonConvert.DeserializeObject<CmsData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "cms.json"))));

        /// <summary>
        /// 读入的数据
        /// </summary>
        public static CmsData Current
        {
            get { return current.Value; }
        }

        public List<CmsAdmin> Admins { get; set; } = new List<CmsAdmin>();
        public List<WebInfo> Sites { get; set; } = new List<WebInfo>();
        /// <summary>
        /// 语言键（如 zh-CN） → 语言
        /// </summary>
        public Dictionary<string, LanguageInfo> Languages { get; set; } = new Dictionary<string, LanguageInfo>();
        /// <summary>
        /// 语言键 → 分组 → 键 → 文字
        /// </summary>
        public Dictionary<string, Dictionary<string, Dictionary<string, string>>> Texts { get; set; } = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
        public List<CmsIPRange> IPRanges { get; set; } = new List<CmsIPRange>();
        public List<Channel> Channels { get; set; } = new List<Channel>();
        public List<Article> Articles { get; set; } = new List<Article>();
    }

    /// <summary>
    /// 管理员（登录令牌与菜单权限）
    /// </summary>
    public class CmsAdmin
    {
        public long ID { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// 请求头 X-Admin-Token 的值
        /// </summary>
        public string Token { get; set; }
        public List<string> Menus { get; set; } = new List<string>();
    }

    /// <summary>
    /// IPv4 地址段
    /// </summary>
    public class CmsIPRange
    {
        public string Start { get; set; }
        public string End { get; set; }
        public string Isp { get; set; }
        public string Country { get; set; }
        public string Region { get; set; }
        public string City { get; set; }
    }
}
