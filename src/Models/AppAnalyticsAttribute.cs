/*
 * Action filter that logs Web API calls as AppVisitAnalyticsList records when the cached visit
 * config enables API logging. Before the action runs, it reads client fields from the form or JSON
 * body for POST and PUT, or from the query otherwise. It then stores the record in the request's
 * Properties. After the action, it takes the record back, adds the status code and elapsed time,
 * and inserts it through TaskHelper.Run.
 */
using Lanravia.BLL;
using System;
using System.Text;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace Lanravia.Models
{
    /// <summary>
    /// App日志分析
    /// </summary>
    public class AppAnalyticsAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// This is the shared key between the two overrides. OnActionExecuted only logs a record
        /// stored under this exact key.
        /// </summary>
        private const string VisitAnalyticsKey = "AppAnalyticsAttribute.VisitAnalytics";
        public AppAnalyticsAttribute()
        {
        }
        public override void OnActionExecuting(HttpActionContext filterContext)
        {
            // When logging is disabled, nothing is stored, so OnActionExecuted finds no record and
            // inserts nothing.
            var visitConfig = VisitAnalyticsConfigManager.GetConfigByCache();
            if (visitConfig.EnableLogApi && filterContext.Request != null)
            {
                MyDictionary<string, object> dict = new MyDictionary<string, object>();
                //post或put的参数请求
                if (filterContext.Request.Method == System.Net.Http.HttpMethod.Post || filterContext.Request.Method == System.Net.Http.HttpMethod.Put)
                {
                    dict = PostHelper.GetMyDictionary(HttpContext.Current);
                    // When the form gives no values, the raw body is parsed as JSON instead; a
                    // parse error is swallowed and leaves dict empty.
                    if (dict.Count == 0)
                    {
                        try
                        {
                            dict = JsonHelper.JsonToMyDictionary(PostHelper.GetPostBodyString(HttpContext.Current, Encoding.UTF8));
                        }
                        catch { }
                    }
                }
                else
                {
                    dict = GetHelper.GetMyDictionary(HttpContext.Current);
                }
                string userip = IPUrlHelper.GetIP();
                // Missing parameters fall back to defaults: client_id and channel to "",
                // client_type to none and version_code to 0. Location fields stay blank, and
                // RenderDuration stays -1 until the action completes.
                AppVisitAnalyticsList visitAnalytics = new AppVisitAnalyticsList()
                {
                    AddTime = TimeHelper.Now,
                    ClientId = dict.GetStringValue("client_id", ""),
                    ClientIP = userip,
                    Channel = dict.GetStringValue("channel", ""),
                    ISP = "",
                    PageUrl = IPUrlHelper.GetCurrentPage(),
                    AppOsType = dict.GetEnumValue("client_type", Lanravia.Enum.AppOsType.none),
                    VersionCode = dict.GetLongValue("version_code", 0),
                    OperatingSystem = HttpContext.UserAgent.OS.Name,
                    OperatingSystemVersion = HttpContext.UserAgent.OS.Version,
                    RenderDuration = -1,
                    Country = "",
                    CountryGroup = "",
                    Province = "",
                    ProvinceGroup = "",
                    City = ""
                };
                filterContext.Request.Properties[VisitAnalyticsKey] = visitAnalytics;
            }
            base.OnActionExecuting(filterContext);
        }
        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            base.OnActionExecuted(actionExecutedContext);
            AppVisitAnalyticsList visitAnalytics = null;
            object value;
            if (actionExecutedContext.Request != null && actionExecutedContext.Request.Properties.TryGetValue(VisitAnalyticsKey, out value))
            {
                visitAnalytics = value as AppVisitAnalyticsList;
            }
            if (visitAnalytics != null)
            {
                // When there is no response, 500 is recorded.
                visitAnalytics.HttpCode = actionExecutedContext.Response != null ? (int)actionExecutedContext.Response.StatusCode : (int)System.Net.HttpStatusCode.InternalServerError;
                // The elapsed time is measured from AddTime, which was set before the action ran.
                visitAnalytics.RenderDuration = (long)TimeHelper.DateDiffMilliseconds(TimeHelper.Now, visitAnalytics.AddTime);
                // The insert runs through TaskHelper.Run, separate from the filter's own flow.
                TaskHelper.Run(() =>
                {
                    AppVisitAnalyticsListManager.Insert(visitAnalytics);
                });
            }
        }
    }
}
