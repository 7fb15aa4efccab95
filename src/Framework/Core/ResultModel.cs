/*
 * Defines the marker interface for models and the result object returned by Api actions, which
 * holds a name, success flag, numeric code, message, payload and language. The Set overloads
 * return the same instance so calls can be chained. SetCurrentPostLang fills lang from the posted
 * form, or else from the site named by the webId query parameter.
 */
using Lanravia.BLL;

namespace Lanravia
{
    /// <summary>
    /// 模型标记接口
    /// </summary>
    public interface IModels
    {
    }

    /// <summary>
    /// 操作结果
    /// </summary>
    public class ResultModel
    {
        public ResultModel(string name)
        {
            this.name = name;
        }

        public ResultModel(string name, long code, bool success)
        {
            this.name = name;
            this.code = code;
            this.success = success;
        }

        public string name { get; set; }
        public long code { get; set; }
        public bool success { get; set; }
        public string showMessage { get; set; } = string.Empty;
        public string content { get; set; } = string.Empty;
        public object data { get; set; }
        /// <summary>
        /// 返回信息的语言
        /// </summary>
        public string lang { get; set; } = string.Empty;

        public ResultModel Set(string name)
        {
            this.name = name;
            return this;
        }

        public ResultModel Set(bool success, long code, string message)
        {
            this.success = success;
            this.code = code;
            showMessage = message;
            return this;
        }

        public ResultModel Set(bool success, long code, string message, object data)
        {
            this.data = data;
            return Set(success, code, message);
        }

        /// <summary>
        /// Keeps the current code, which is 0 on an instance made with the one-argument constructor
        /// unless set earlier.
        /// </summary>
        public ResultModel Set(bool success, string message, object data)
        {
            return Set(success, code, message, data);
        }

        /// <summary>
        /// 设置返回语言：提交的lang，否则为当前网站的语言
        /// </summary>
        public ResultModel SetCurrentPostLang()
        {
            // A posted lang takes priority; only an empty one falls back to the site language.
            lang = PostHelper.GetString("lang", "");
            if (string.IsNullOrEmpty(lang))
            {
                long webId;
                // A missing or non-numeric webId leaves webId at 0, which is passed on to the site
                // lookup; a null site gives an empty lang.
                long.TryParse(HttpContext.Current?.Request.QueryString["webId"], out webId);
                lang = WebInfoManager.GetModelbyCacheId(webId)?.Language ?? "";
            }
            return this;
        }
    }
}
