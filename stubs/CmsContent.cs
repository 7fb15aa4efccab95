// Stand-in for the host CMS's sites, languages and texts, channels and articles (the content that
// BluetoothConfigManager.GetCurrentBluetoothList reads), all from cms.json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Lanravia.Models;
using Lanravia.MySystemData;

namespace Lanravia.Models
{
    /// <summary>
    /// 站点
    /// </summary>
    public class WebInfo
    {
        public long ID { get; set; }
        public string Language { get; set; }
        public string DefaultTextLanguage { get; set; }
        public string SysPath { get; set; }
    }

    /// <summary>
    /// 语言
    /// </summary>
    public class LanguageInfo
    {
        public string CultureName { get; set; }
        public bool Status { get; set; }
    }

    /// <summary>
    /// 栏目
    /// </summary>
    public class Channel
    {
        public long ID { get; set; }
        public long WebId { get; set; }
        public int Type { get; set; }
        public string Title { get; set; }
    }

    /// <summary>
    /// 文章（音箱型号）
    /// </summary>
    public class Article : IModels
    {
        public long ID { get; set; }
        public long channelId { get; set; }
        public string title { get; set; }
        public string titleSub { get; set; }
        public string image { get; set; }
        public string url { get; set; }
        public string text1 { get; set; }
        public long long1 { get; set; }
        public long long2 { get; set; }
        public long long3 { get; set; }
        public long long4 { get; set; }
        public long long5 { get; set; }
        public long long6 { get; set; }
        public long long7 { get; set; }
        public long long8 { get; set; }
        public long long9 { get; set; }
        public long long10 { get; set; }
        public long long11 { get; set; }
        public long long12 { get; set; }
        public long long13 { get; set; }
        /// <summary>
        /// 相关ID，如 "1,2"
        /// </summary>
        public string authenticationAbout { get; set; }
        public bool isTop { get; set; }
        public DateTime sortTime { get; set; }
    }
}

namespace Lanravia
{
    /// <summary>
    /// 站点
    /// </summary>
    public static class WebInfoManager
    {
        /// <summary>
        /// 站点，不存在时为 null
        /// </summary>
        public static WebInfo GetModelbyCacheId(long id)
        {
            return CmsData.Current.Sites.FirstOrDefault(m => m.ID == id);
        }

        /// <summary>
        /// 栏目类型所属站点ID（此处即本站）
        /// </summary>
        public static long GetRealChannelTypeWebId(long webId)
        {
            return webId;
        }
    }

    /// <summary>
    /// 语言
    /// </summary>
    public static class LanguageInfoManager
    {
        /// <summary>
        /// 语言键 → 语言
        /// </summary>
        public static Dictionary<string, LanguageInfo> GetDictionary()
        {
            return CmsData.Current.Languages;
        }
    }

    /// <summary>
    /// 多语言文字
    /// </summary>
    public static class LangHelper
    {
        /// <summary>
        /// 该语言下分组中键的文字，没有时为默认值
        /// （isAdd、defaultTextLanguage 为宿主CMS的参数，此处不用）
        /// </summary>
        public static string GetLang(string lang, string group, string key, string defaultValue, bool isAdd, string defaultTextLanguage)
        {
            if (lang == null || group == null || key == null)
            {
                return defaultValue;
            }
            if (CmsData.Current.Texts.TryGetValue(lang, out var groups) && groups != null
                && groups.TryGetValue(group, out var texts) && texts != null
                && texts.TryGetValue(key, out var text))
            {
                return text;
            }
            return defaultValue;
        }
    }

    /// <summary>
    /// 栏目
    /// </summary>
    public static class ChannelManager
    {
        /// <summary>
        /// 该站点该类型的栏目，ID → 栏目
        /// （lang、isDisplay、isCache 为宿主CMS的参数，此处不用）
        /// </summary>
        public static Dictionary<long, Channel> GetAllIDTitleByType(long webId, int type, string lang, bool isDisplay, bool isCache)
        {
            return CmsData.Current.Channels.Where(m => m.WebId == webId && m.Type == type).ToDictionary(m => m.ID, m => m);
        }
    }

    /// <summary>
    /// 文章
    /// </summary>
    public static class ArticleManager
    {
        /// <summary>
        /// 按条件、排序、条数（0 为全部）取文章
        /// </summary>
        public static IList<Article> GetReceptionAllList(int count, Expression<Func<Article, bool>> linqWhere, Dictionary<Expression<Func<Article, object>>, bool> linqOrder)
        {
            return MySystemDataServiceBase<Article>.Query(CmsData.Current.Articles, linqWhere, linqOrder, count);
        }
    }
}
