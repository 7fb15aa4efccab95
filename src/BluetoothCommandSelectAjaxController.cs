/*
 * Serves a paged, keyword-searchable list of Bluetooth commands for an ajax select widget, and
 * checks or resolves IDs that are already selected. Every query starts from getDefaultFilter, so
 * the list, both existence checks and the selected-item lookup only ever see ChildCommand rows.
 * GetChosenSelectAjaxList passes the first request parameter pair to SetApiParams, and GetApiUrl
 * appends ApiParams to the URL it builds. List items use the same "[ID:n][Title]" label and value
 * format in GetChosenSelectAjaxList and GetTitleSelectedList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Http;
using Lanravia.BLL;
using Lanravia.Enum;
using Lanravia.Models;

namespace Lanravia
{
    public class BluetoothCommandSelectAjaxController : IChosenSelectAjaxHelper
    {
        /// <summary>
        /// WebInfoSysPath from the current request's Items sits directly before the controller
        /// name; when the item is absent the null-conditional yields null, which interpolates as
        /// empty, giving "/selectapi/BluetoothCommandSelectAjax?...".
        /// </summary>
        public override string GetApiUrl() =>
            $"/selectapi/{HttpContext.Current.Items["WebInfoSysPath"]?.ToString()}BluetoothCommandSelectAjax?{ApiParams}";


        /// <summary>
        /// Key is the route template with a {SysPath} placeholder, value is the route name.
        /// </summary>
        public override KeyValuePair<string, string> GetRegUrl() =>

            new KeyValuePair<string, string>("selectapi/{SysPath}BluetoothCommandSelectAjax",
                "BluetoothCommandSelectAjax");

        /// <summary>
        ///     获取查询过滤器
        /// </summary>
        /// <returns></returns>
        Expression<Func<BluetoothCommand, bool>> getDefaultFilter() =>
            MyExtensions.True<BluetoothCommand>()
                .And(li => li.type == BlueCommandType.ChildCommand);

        /// <summary>
        ///     获取选择条目列表
        /// </summary>
        /// <param name="webId">网站ID(暂无用)</param>
        /// <param name="selected">已选列表</param>
        /// <param name="keyWord">搜索关键字</param>
        /// <param name="page">页码(大于0的数)</param>
        /// <param name="limit">每页数量(1-50)</param>
        /// <returns></returns>
        [HttpGet]
        [ApiAdminValidate("")]
        [Description("获取信息列表")]
        public override ResultModel GetChosenSelectAjaxList(long webId, string keyWord = "",
            IList<ChosenSelectAjaxModel> selected = null, int page = 1, int limit = 10)
        {
            var result = new ResultModel(ActionName);

            //最小页码为1
            if (page <= 0)
            {
                // Any page of zero or below is treated as the first page.
                page = 1;
            }

            //最大限制50
            if (limit <= 0 || limit > 50)
            {
                // An out-of-range limit falls back to 10, not to 50: limit=80 becomes 10, limit=50
                // stays 50.
                limit = 10;
            }

            if (string.IsNullOrEmpty(keyWord))
            {
                keyWord = "";
            }

            if (selected == null)
            {
                // Replacing null with an empty list lets the selected lookup below run without a
                // null check.
                selected = new List<ChosenSelectAjaxModel>();
            }

            long totalCount = 0;
            // Only the text before the first '&' of the request parameters is kept; with no
            // HttpContext an empty string is passed.
            SetApiParams((HttpContext.Current?.Request.Params.ToString() ?? "").Split('&').FirstOrDefault() ?? "");
            Expression<Func<BluetoothCommand, bool>> where = getDefaultFilter();


            // A whitespace-only keyword survives the normalisation above but adds no filter here.
            if (!string.IsNullOrWhiteSpace(keyWord))
                where = where.And(li => li.Title.Contains(keyWord));
            // Ordered by SortTime, then ID, both flagged true; totalCount receives the count
            // matching the filter.
            var dataList = BluetoothCommandManager.GetAllList(limit, page, out totalCount,
                new Dictionary<Expression<Func<BluetoothCommand, object>>, bool>()
                {
                   {m => m.SortTime , true},
                   {m => m.ID , true},
                },
               where);

            var list = new List<ChosenSelectAjaxModel>();
            if (dataList != null)
            {
                foreach (var li in dataList)
                {
                    // An item is marked selected when its ID string equals the value of any entry
                    // in selected, e.g. ID 12 gives value "12" and name "[ID:12][Title]".
                    list.Add(new ChosenSelectAjaxModel()
                    {
                        value = li.ID.ToString(),
                        name = "[ID:" + li.ID + $"][{li.Title}]",
                        selected = selected.FirstOrDefault(m => m.value == li.ID.ToString()) != null,
                        disabled = false
                    });
                }
            }
            // pageSize is the page count rounded up: total 25 with limit 10 gives 25/10+1 = 3,
            // total 20 gives 2, total 0 gives 0.
            return result.Set(true, "加载成功！",
                new ChosenSelectAjaxResultModel()
                {
                    total = totalCount,
                    pageSize = (totalCount % limit == 0) ? (totalCount / limit) : (totalCount / limit + 1),
                    data = list,
                });
        }

        /// <summary>
        ///     检查是否存在(全部存在)
        /// </summary>
        /// <param name="IdList">ID列表</param>
        /// <returns></returns>
        public override bool HasItems(string IdList)
        {
            if (string.IsNullOrEmpty(IdList))
            {
                // An empty ID list counts as all present.
                return true;
            }

            var idlist = SetHelper.GetLongList(IdList, ',');
            // True only when the number of ChildCommand rows matching the parsed IDs equals the
            // number of parsed IDs.
            return BluetoothCommandManager.GetCount(getDefaultFilter()
                       .And(li => idlist.Contains(li.ID))) ==
                   idlist.Count;
        }

        /// <summary>
        ///     检查是否存在(单条)
        /// </summary>
        /// <param name="Id">Id</param>
        /// <returns></returns>
        public override bool HasItem(string Id)
        {
            if (string.IsNullOrEmpty(Id))
            {
                return true;
            }

            // An unparseable Id becomes 0, and the method then returns true only if exactly one
            // ChildCommand row has that ID.
            var ID = SetHelper.GetLong(Id, 0);
            return BluetoothCommandManager.GetCount(getDefaultFilter()
                       .And(li => li.ID == ID)) ==
                   1;
        }

        /// <summary>
        ///     获取已选的条目列表
        /// </summary>
        /// <returns></returns>
        public override IList<ChosenSelectAjaxModel> GetTitleSelectedList(string IdList)
        {
            if (string.IsNullOrEmpty(IdList))
            {
                // Empty input returns null rather than an empty list, so callers must handle null.
                return null;
            }

            var idlist = SetHelper.GetLongList(IdList, ',');
            var where = getDefaultFilter().And(li => idlist.Contains(li.ID));
            var dataList = BluetoothCommandManager.GetAllList(0, where,
                new Dictionary<Expression<Func<BluetoothCommand, object>>, bool>()
                {
                    {m => m.SortTime , true},
                    {m => m.ID , true},
                });

            var list = new List<ChosenSelectAjaxModel>();
            if (dataList != null)
            {
                foreach (var li in dataList)
                {
                    list.Add(new ChosenSelectAjaxModel()
                    {
                        value = li.ID.ToString(),
                        name = "[ID:" + li.ID + $"][{li.Title}]",
                        selected = true,
                        disabled = false,
                    });
                }
            }
            return list;
        }
    }
}
