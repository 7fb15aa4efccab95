/*
 * Reads values from the current request's form, query string and headers, converting them with
 * defaults instead of throwing. Form and query collections are flattened into MyDictionary, and
 * the typed form getters all go through GetString. The client IP prefers the first address in
 * X-Forwarded-For. Without a current request, getters that read HttpContext.Current fall back to
 * their defaults.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;

namespace Lanravia
{
    /// <summary>
    /// 读取当前请求提交的表单
    /// </summary>
    public static class PostHelper
    {
        public static string GetString(string name, string defaultValue = "")
        {
            // A missing field or no request gives defaultValue, while a field submitted empty
            // returns an empty string.
            return HttpContext.Current?.Request.Form[name] ?? defaultValue;
        }

        public static int GetInt(string name, int defaultValue = 0)
        {
            int value;
            // GetString is called without a default, so a missing field reaches TryParse as an
            // empty string and yields this method's defaultValue.
            return int.TryParse(GetString(name), out value) ? value : defaultValue;
        }

        public static long GetLong(string name, long defaultValue = 0)
        {
            return SetHelper.GetLong(GetString(name), defaultValue);
        }

        public static bool GetBool(string name, bool defaultValue = false)
        {
            // Matching ignores case: On gives true, OFF gives false, and anything else, such as
            // yes, gives defaultValue.
            switch (GetString(name).ToLower())
            {
                case "true": case "1": case "on": return true;
                case "false": case "0": case "off": return false;
                default: return defaultValue;
            }
        }

        public static T GetEnum<T>(string name, T defaultValue) where T : struct
        {
            T value;
            // Ignores case and also accepts numbers, so 1 posted for AppOsType gives android.
            return System.Enum.TryParse(GetString(name), true, out value) ? value : defaultValue;
        }

        public static List<long> GetLongList(string name, char separator)
        {
            return StringHelper.GetLongList(GetString(name), separator);
        }

        public static MyDictionary<string, object> GetMyDictionary(HttpContext context)
        {
            return ToMyDictionary(context?.Request.Form);
        }

        public static string GetPostBodyString(HttpContext context, Encoding encoding)
        {
            return context?.Request.Body ?? "";
        }

        internal static MyDictionary<string, object> ToMyDictionary(NameValueCollection collection)
        {
            var dict = new MyDictionary<string, object>();
            // A null collection yields an empty dictionary, and a null key, which
            // NameValueCollection allows, is stored under the empty string.
            foreach (var key in collection?.AllKeys ?? new string[0])
            {
                // The collection indexer joins repeated values with commas, e.g. two posts of id=1
                // and id=2 give "1,2".
                dict[key ?? ""] = collection[key];
            }
            return dict;
        }
    }

    /// <summary>
    /// 读取当前请求的网址参数
    /// </summary>
    public static class GetHelper
    {
        public static MyDictionary<string, object> GetMyDictionary(HttpContext context)
        {
            return PostHelper.ToMyDictionary(context?.Request.QueryString);
        }
    }

    public static class IPUrlHelper
    {
        /// <summary>
        /// 客户端IP：X-Forwarded-For的第一个地址，否则为连接地址
        /// </summary>
        public static string GetIP()
        {
            var request = HttpContext.Current?.Request;
            IEnumerable<string> values;
            if (request != null && request.Message.Headers.TryGetValues("X-Forwarded-For", out values))
            {
                // A header value may list several comma-separated addresses; the first non-empty
                // trimmed entry wins, e.g. " a, b" gives a.
                var ip = values.SelectMany(v => v.Split(',')).Select(v => v.Trim()).FirstOrDefault(v => v.Length > 0);
                if (ip != null)
                {
                    return ip;
                }
            }
            // With no header, or only empty entries, the connection address is used, or an empty
            // string without a request.
            return request?.UserHostAddress ?? "";
        }

        /// <summary>
        /// 当前页面（路径和参数）
        /// </summary>
        public static string GetCurrentPage()
        {
            return HttpContext.Current?.Request.Message.RequestUri.PathAndQuery ?? "";
        }
    }

    public static class StringHelper
    {
        public static List<long> GetLongList(string value, char separator)
        {
            var list = new List<long>();
            foreach (var item in (value ?? "").Split(separator))
            {
                long id;
                // Entries are trimmed and unparsable ones are dropped, so "1, x,3" gives [1, 3]
                // and an empty string gives an empty list; duplicates are kept.
                if (long.TryParse(item.Trim(), out id))
                {
                    list.Add(id);
                }
            }
            return list;
        }
    }

    public static class SetHelper
    {
        public static List<long> GetLongList(string value, char separator)
        {
            return StringHelper.GetLongList(value, separator);
        }

        public static long GetLong(string value, long defaultValue)
        {
            long result;
            return long.TryParse(value, out result) ? result : defaultValue;
        }
    }
}
