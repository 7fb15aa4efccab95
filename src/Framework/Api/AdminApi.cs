/*
 * Defines the Web API base types: an empty controller base, an authorization filter, and an
 * abstract controller for Chosen select Ajax lookups with its option and paged-result shapes. The
 * filter reads the current admin principal and rejects the request when no admin is found. It also
 * rejects the request when the admin lacks the named menu permission. A rejection stops the action
 * by setting a response, and the outcome is carried inside the JSON body rather than in the HTTP
 * status.
 */
using Lanravia.Models;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace Lanravia.Controllers
{
    /// <summary>
    /// Api控制器基类
    /// </summary>
    public abstract class MyApiController : ApiController
    {
    }
}

namespace Lanravia.Models
{
    /// <summary>
    /// 管理员权限验证：需登录，且有该菜单权限（菜单为空时只需登录）
    /// </summary>
    public class ApiAdminValidateAttribute : AuthorizationFilterAttribute
    {
        public ApiAdminValidateAttribute(string menu, bool isRedirect = true)
        {
            Menu = menu;
            IsRedirect = isRedirect;
        }

        public string Menu { get; }
        /// <summary>
        /// 未通过时是否跳转登录页（Api只返回Json）
        /// </summary>
        public bool IsRedirect { get; }

        /// <summary>
        /// Setting actionContext.Response is what stops the action from running; leaving it null
        /// lets the request through. Login is checked before the menu, so an anonymous caller gets
        /// code 401 and never reaches the permission check.
        /// </summary>
        public override void OnAuthorization(HttpActionContext actionContext)
        {
            var admin = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            ResultModel result = null;
            if (admin == null || admin.UserModel == null)
            {
                result = new ResultModel(Menu).Set(false, 401, "请先登录！");
            }
            else if (!AdminHelper.CheckMenus(admin.UserModel, Menu).success)
            {
                result = new ResultModel(Menu).Set(false, 403, "您没有该操作的权限！");
            }
            if (result != null)
            {
                // The HTTP status is 200 OK in both failure cases; callers must read the
                // ResultModel's success flag and code (401 or 403). Its lang comes from the posted
                // lang or the site language.
                actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.OK, result.SetCurrentPostLang());
            }
        }
    }
}

namespace Lanravia
{
    /// <summary>
    /// 下拉选择（Chosen）的Ajax数据接口
    /// </summary>
    public abstract class IChosenSelectAjaxHelper : ApiController
    {
        public string ActionName
        {
            // Falls back to the runtime type name when there is no action context, for example
            // when the helper is used outside a request.
            get { return ActionContext?.ActionDescriptor?.ActionName ?? GetType().Name; }
        }

        /// <summary>
        /// 接口网址的参数
        /// </summary>
        public string ApiParams { get; private set; } = string.Empty;

        [NonAction]
        public void SetApiParams(string apiParams)
        {
            ApiParams = apiParams;
        }

        /// <summary>
        /// 接口网址
        /// </summary>
        [NonAction]
        public abstract string GetApiUrl();

        /// <summary>
        /// 注册的路由：Key为模板，Value为控制器
        /// </summary>
        [NonAction]
        public abstract KeyValuePair<string, string> GetRegUrl();

        public abstract ResultModel GetChosenSelectAjaxList(long webId, string keyWord = "", IList<ChosenSelectAjaxModel> selected = null, int page = 1, int limit = 10);

        [NonAction]
        public abstract bool HasItems(string IdList);

        [NonAction]
        public abstract bool HasItem(string Id);

        [NonAction]
        public abstract IList<ChosenSelectAjaxModel> GetTitleSelectedList(string IdList);
    }

    /// <summary>
    /// Lowercase property names are kept as they stand, so under default Json.NET serialization the
    /// JSON keys are value, name, selected and disabled.
    /// </summary>
    public class ChosenSelectAjaxModel
    {
        public string value { get; set; } = string.Empty;
        public string name { get; set; } = string.Empty;
        public bool selected { get; set; }
        public bool disabled { get; set; }
    }

    public class ChosenSelectAjaxResultModel
    {
        public long total { get; set; }
        public long pageSize { get; set; }
        public IList<ChosenSelectAjaxModel> data { get; set; }
    }
}
