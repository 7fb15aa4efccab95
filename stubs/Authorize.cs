// Stand-in for the host CMS's admin sign-in and menu rights: the admin is the one of cms.json whose Token
// is sent in the request header X-Admin-Token.
using System.Collections.Generic;
using System.Linq;
using Lanravia.Models;
using Newtonsoft.Json.Linq;

namespace Lanravia.Models
{
    /// <summary>
    /// 管理员
    /// </summary>
    public class PermissionsAdmin
    {
        public long ID { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
    }
}

namespace Lanravia
{
    /// <summary>
    /// 登录身份
    /// </summary>
    public class AuthorizeIdentity<T> where T : class
    {
        public T UserModel { get; set; }
    }

    /// <summary>
    /// 登录
    /// </summary>
    public static class AuthorizeIHelper
    {
        /// <summary>
        /// 请求头中令牌所属的管理员，未登录时为 null
        /// </summary>
        public static AuthorizeIdentity<T> GetPrincipal<T>() where T : class
        {
            var context = HttpContext.Current;
            if (context == null || context.Request == null || context.Request.Message == null)
            {
                return null;
            }
            if (!context.Request.Message.Headers.TryGetValues("X-Admin-Token", out IEnumerable<string> values))
            {
                return null;
            }
            string token = values.FirstOrDefault();
            if (string.IsNullOrEmpty(token))
            {
                return null;
            }
            var admin = CmsData.Current.Admins.FirstOrDefault(m => m.Token == token);
            if (admin == null)
            {
                return null;
            }
            return new AuthorizeIdentity<T> { UserModel = JObject.FromObject(admin).ToObject<T>() };
        }
    }

    /// <summary>
    /// 管理员菜单权限
    /// </summary>
    public static class AdminHelper
    {
        /// <summary>
        /// 管理员是否有该菜单权限，"" 为任一登录管理员
        /// </summary>
        public static ResultModel CheckMenus(PermissionsAdmin user, string menu)
        {
            var result = new ResultModel("CheckMenus");
            var admin = user == null ? null : CmsData.Current.Admins.FirstOrDefault(m => m.ID == user.ID);
            if (admin == null)
            {
                return result.Set(false, 1, "请先登录！");
            }
            if (string.IsNullOrEmpty(menu) || admin.Menus.Contains(menu))
            {
                return result.Set(true, 0, "验证通过！");
            }
            return result.Set(false, 2, "没有[" + menu + "]的权限！");
        }
    }
}
