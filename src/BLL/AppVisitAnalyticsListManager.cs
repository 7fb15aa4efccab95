/*
 * Manages the stored records of app visits: it builds the admin grid that lists them, cleans and
 * enriches each incoming visit before saving it, and deletes records singly, by ID list or by age.
 * Writes go through AppVisitAnalyticsListServices, while reads go through the generic
 * MySystemDataServiceBase. After a successful insert or delete, every cache entry under this
 * command's prefix is dropped. Insert, single delete and list delete also publish the affected
 * record to DefaultSubscribeManager so that subscribers can react; Clear does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using Lanravia.DAL;
using Lanravia.Enum;
using Lanravia.MySystemData;
using Lanravia.Models;

namespace Lanravia.BLL
{
    public class AppVisitAnalyticsListManager
    {
        /// <summary>
        /// Shared prefix for the grid's list name, the "Delete" permission checked in GetGrid, the
        /// cache keys removed by RemoveCache and every ResultModel built here.
        /// </summary>
        private static string Command = "AppVisitAnalyticsList";

        /// <summary>
        /// Describes the admin list grid: its columns, its Delete button and its search fields.
        /// Free-text columns are HTML-encoded before display, and the OS column shows the enum
        /// description instead of the raw value.
        /// </summary>
        public static UIContextBase.FlexiGrid GetGrid()
        {
            // Maps each AppOsType value to its description. The grid column uses this map to
            // render labels, with an empty string for unknown values. The AppOsType search
            // dropdown reuses it after turning the keys into strings.
            var osList = AppOsType.none.GetValueEnumList().ToDictionary(x => x.Value, x => x.Value.Lanravia_GetDescription());
            // Address shows Province and City when Country is "中国", and Country and Province
            // otherwise. HttpCode values other than 200 are wrapped in a red span, so that cell is
            // raw HTML rather than encoded text.
            var grid = UIContextBase.SimpleGrid("BluetoothSpeaker_ApiManager", Command + "List")
                    .SetUsePager(true)
                    .AddGridColumn(new GridColumn("ID", "ID", GridServiceFun.Creat((AppVisitAnalyticsList m) => m.ID), false, "left", 50, false, false, ""))
                    .AddGridColumn(new GridColumn("客户端ID", "ClientId", GridServiceFun.Creat((AppVisitAnalyticsList m) => EncodingHelper.HtmlEncode(m.ClientId)), false, "left", 180, false, false, ""))
                    .AddGridColumn(new GridColumn("客户端IP", "ClientIP", GridServiceFun.Creat((AppVisitAnalyticsList m) => EncodingHelper.HtmlEncode(m.ClientIP)), false, "left", 120, false, false, ""))
                    .AddGridColumn(new GridColumn("渠道", "Channel", GridServiceFun.Creat((AppVisitAnalyticsList m) => EncodingHelper.HtmlEncode(m.Channel)), false, "left", 120, false, false, ""))
                    .AddGridColumn(new GridColumn("App", "AppOsType", GridServiceFun.Creat((AppVisitAnalyticsList m) => osList.GetStringValue(m.AppOsType, "")), false, "center", 80, false, false, ""))
                    .AddGridColumn(new GridColumn("版本", "VersionCode", GridServiceFun.Creat((AppVisitAnalyticsList m) => m.VersionCode), false, "center", 80, false, false, ""))
                    .AddGridColumn(new GridColumn("ISP", "ISP", GridServiceFun.Creat((AppVisitAnalyticsList m) => EncodingHelper.HtmlEncode(m.ISP)), false, "left", 60, false, false, ""))
                    .AddGridColumn(new GridColumn("地址", "Address", GridServiceFun.Creat((AppVisitAnalyticsList m) => EncodingHelper.HtmlEncode(m.Country == "中国" ? m.Province + " " + m.City : m.Country + " " + m.Province)), false, "left", 200, false, false, ""))
                    .AddGridColumn(new GridColumn("操作系统", "OperatingSystem", GridServiceFun.Creat((AppVisitAnalyticsList m) => EncodingHelper.HtmlEncode(m.OperatingSystem + " " + m.OperatingSystemVersion)), false, "center", 120, false, false, ""))
                    .AddGridColumn(new GridColumn("请求页面", "PageUrl", GridServiceFun.Creat((AppVisitAnalyticsList m) => EncodingHelper.HtmlEncode(m.PageUrl)), false, "left", 150, false, false, ""))
                    .AddGridColumn(new GridColumn("执行时长", "RenderDuration", GridServiceFun.Creat((AppVisitAnalyticsList m) => m.RenderDuration + "ms"), false, "center", 80, false, false, ""))
                    .AddGridColumn(new GridColumn("状态码", "HttpCode", GridServiceFun.Creat((AppVisitAnalyticsList m) => m.HttpCode != 200 ? string.Format("<span style=\"color:red;\">{0}</span>", m.HttpCode) : m.HttpCode.ToString()), false, "center", 50, false, false, ""))
                    .AddGridColumn(new GridColumn("访问时间", "AddTime", GridServiceFun.Creat((AppVisitAnalyticsList m) => m.AddTime.FormatTime()), false, "center", 120, false, false, ""))
                ;

            // The Delete button appears only when a signed-in admin passes the menu check for this
            // command's "Delete" right. Without that right the grid has no delete action at all.
            var admin = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            if (admin != null && admin.UserModel != null && AdminHelper.CheckMenus(admin.UserModel, Command + "Delete").success)
            {
                grid.AddGridButton(new GridButton("BluetoothSpeaker_ApiManager", GridButtonType.jsFun, "Delete", "删除", Command + "Delete", "delete", " "));
            }

            // ClientId is the only search field whose second argument is false. MinTime and
            // MaxTime are date inputs that bound the visit time.
            grid.AddGridSearch(new GridSearch(DoNetControl.textBox, false, "ClientId", "客户端ID", "", 150, "", ""))
                .AddGridSearch(new GridSearch(DoNetControl.textBox, true, "ClientIP", "客户端IP", "", 150, "", ""))
                .AddGridSearch(new GridSearch(DoNetControl.textBox, true, "Channel", "渠道", "", 150, "", ""))
                .AddGridSearch(new GridSearch(DoNetControl.textBox, true, "PageUrl", "请求页面", "", 200, "", ""))
                .AddGridSearch(new GridSearch(DoNetControl.dropDownList, true, "AppOsType", "App", "", int.MaxValue, osList.ToDictionary(x => x.Key.ToString(), x => x.Value), ""))
                .AddGridSearch(new GridSearch(DoNetControl.textBox, true, "VersionCode", "版本", "", 200, "", ""))
                .AddGridSearch(new GridSearch(DoNetControl.select, true, "HttpCode", "状态码", "", 6, "", ""))
                .AddGridSearch(new GridSearch(DoNetControl.textBox, true, "Province", "省/直辖市", "", 0, "", ""))
                .AddGridSearch(new GridSearch(DoNetControl.textBox, true, "City", "城市", "", 0, "", ""))
                .AddGridSearch(new GridSearch(DoNetControl.data, true, "MinTime", "开始时间", "", 0, "", ""))
                .AddGridSearch(new GridSearch(DoNetControl.data, true, "MaxTime", "结束时间", "", 0, "", ""))
                ;

            return grid;
        }

        public static void RemoveCache()
        {
            // Removes every cache entry whose key starts with "AppVisitAnalyticsList_", so cached
            // lists and counts are rebuilt on the next read.
            CacheHelper.RemoveStart(Command + "_");
        }

        /// <summary>
        /// Validates a visit, stamps its time, fills in location fields from the client IP,
        /// normalizes the text fields and saves the record. Failures return codes 1000, 1001 and
        /// 1003, and success returns 1002 with the saved model.
        /// </summary>
        public static ResultModel Insert(AppVisitAnalyticsList model)
        {
            var m = new ResultModel(Command);
            if (model == null)
            {
                m.Set(false, 1000L, "获取信息失败！");
                return m;
            }
            // Visits whose PageUrl matches the configured exclusion rule are rejected before any
            // lookup or write.
            if (VisitAnalyticsConfigManager.IsRefuseToRecord(model.PageUrl))
            {
                m.Set(false, 1001L, "该类型文件访问被排除记录！");
                return m;
            }
            // Any time sent by the client is overwritten with the server clock.
            model.AddTime = TimeHelper.Now;

            // When the IP lookup returns null, every location field becomes an empty string
            // instead of throwing.
            var address = IPAddressHelper.GetAddressDataFromIP(model.ClientIP);
            model.ISP = address?.Isp ?? "";
            model.Country = address?.Country ?? "";
            model.CountryGroup = address?.Country ?? "";
            model.Province = address?.Region ?? "";
            model.ProvinceGroup = address?.Region ?? "";
            model.City = address?.City ?? "";

            // Nulls become empty strings, and each value passes through GetLength2 with a limit
            // per column, such as 100 for ClientId and 128 for ClientIP.
            model.ClientId = (model.ClientId ?? "").GetLength2(100);
            model.ClientIP = (model.ClientIP ?? "").GetLength2(128);
            model.Channel = (model.Channel ?? "").GetLength2(100);
            model.ISP = (model.ISP ?? "").GetLength2(100);
            model.Country = (model.Country ?? "").GetLength2(50);
            model.Province = (model.Province ?? "").GetLength2(50);
            // CountryGroup is recomputed from the cleaned Country, replacing the raw value copied
            // from the lookup. The "海外" group decides whether the province names below get
            // normalized.
            model.CountryGroup = VisitAnalyticsDayProvinceGroupManager.GetCountryGroup(model.Country);
            if (model.CountryGroup == "海外")
            {
                model.ProvinceGroup = "海外";
            }
            else
            {
                // Strips administrative suffixes so that ProvinceGroup holds a short province
                // name. The specific region endings come before the generic "自治区", so, for
                // example, "新疆维吾尔自治区" loses "维吾尔自治区" as a whole and leaves "新疆" rather than
                // "新疆维吾尔".
                model.Province = model.Province.TrimEnd("省");
                model.Province = model.Province.TrimEnd("市");
                model.Province = model.Province.TrimEnd("回族自治区");
                model.Province = model.Province.TrimEnd("壮族自治区");
                model.Province = model.Province.TrimEnd("维吾尔族自治区");
                model.Province = model.Province.TrimEnd("维吾尔自治区");
                model.Province = model.Province.TrimEnd("特别行政区");
                model.Province = model.Province.TrimEnd("自治区");
                model.ProvinceGroup = model.Province;
            }
            // City and the remaining fields are capped only after the province branch, which never
            // touches them.
            model.City = (model.City ?? "").GetLength2(50);
            model.OperatingSystem = (model.OperatingSystem ?? "").GetLength2(50);
            model.OperatingSystemVersion = (model.OperatingSystemVersion ?? "").GetLength2(50);
            model.PageUrl = (model.PageUrl ?? "").GetLength2(200);

            // A returned ID greater than 0 is treated as a successful write. The cache is cleared
            // and subscribers are notified only in that case.
            model.ID = AppVisitAnalyticsListServices.Insert(model);
            if (model.ID > 0)
            {
                RemoveCache();
                DefaultSubscribeManager.Instanse.PublishAsync(model);
                m.Set(true, 1002L, "操作成功！", model);
            }
            else
            {
                m.Set(false, 1003L, "操作失败！");
            }
            return m;
        }

        /// <summary>
        /// Deletes one record. If the record is already missing, the result is success code 3001
        /// rather than a failure, so repeating a delete is harmless.
        /// </summary>
        public static ResultModel DeletebyId(long id)
        {
            var m = new ResultModel(Command);
            // The record is loaded before deletion so the removed record can still be published to
            // subscribers afterwards.
            var vis_m = GetModelbyId(id);
            if (vis_m == null)
            {
                m.Set(true, 3001L, "操作成功！该数据已删除！", 0);
            }
            else if (AppVisitAnalyticsListServices.DeletebyId(id))
            {
                RemoveCache();
                DefaultSubscribeManager.Instanse.PublishAsync(vis_m);
                m.Set(true, 3002L, "操作成功！");
            }
            else
            {
                m.Set(false, 3003L, "操作失败！");
            }
            return m;
        }

        /// <summary>
        /// Deletes several records at once. A null or empty list, or IDs that match no stored row,
        /// return code 3000 without deleting anything.
        /// </summary>
        public static ResultModel DeleteList(IList<long> idlist)
        {
            var m = new ResultModel(Command);
            if (idlist == null || idlist.Count == 0)
            {
                m.Set(false, 3000L, "请选择要删除的信息！");
                return m;
            }
            // Loads the matching rows with a count of 0, the same value the overload uses by
            // default. Their ProvinceGroup values drive the notifications below.
            var vis_m = GetAllList(0, li => idlist.Contains(li.ID));
            if (vis_m == null || vis_m.Count == 0)
            {
                m.Set(false, 3000L, "请选择要删除的信息！");
            }
            else if (AppVisitAnalyticsListServices.DeleteList(idlist))
            {
                RemoveCache();
                var group_days = new List<string>();
                foreach (var li in vis_m)
                {
                    // Publishes only the first deleted record of each ProvinceGroup. For example,
                    // five rows spread over two groups produce two notifications.
                    if (!group_days.Contains(li.ProvinceGroup))
                    {
                        group_days.Add(li.ProvinceGroup);
                        DefaultSubscribeManager.Instanse.PublishAsync(li);
                    }
                }
                m.Set(true, 3004L, "操作成功！");
            }
            else
            {
                m.Set(false, 3005L, "操作失败！");
            }
            return m;
        }

        /// <summary>
        /// Removes visits recorded before currentDay. It returns success code 4000 when none are
        /// found and sends no subscriber notifications.
        /// </summary>
        public static ResultModel Clear(DateTime currentDay)
        {
            var m = new ResultModel(Command);
            // The fetch passes a count of 300, and only the IDs it returns are deleted. Older rows
            // beyond that count may stay until a later call.
            var vis_m = GetAllList(300, li => li.AddTime < currentDay);
            if (vis_m == null || vis_m.Count == 0)
            {
                m.Set(true, 4000L, "无需要清理的信息！");
            }
            else if (AppVisitAnalyticsListServices.DeleteList(vis_m.Select(li => li.ID).ToList()))
            {
                RemoveCache();
                m.Set(true, 3004L, "操作成功！");
            }
            else
            {
                m.Set(false, 3005L, "操作失败！");
            }
            return m;
        }

        public static AppVisitAnalyticsList GetModelbyId(long ID)
        {
            return AppVisitAnalyticsListServices.GetModelbyId(ID);
        }

        /// <summary>
        /// Looks up a visit by exact client IP, sorted by ID in ascending order because isDesc
        /// defaults to false, and returns the first match. Returns null when no row has that IP.
        /// </summary>
        public static AppVisitAnalyticsList GetModelbyIpAddress(string clientIP)
        {
            var models = GetAllList(1, model => model.ClientIP == clientIP, model => model.ID);
            return (models != null && models.Count > 0) ? models[0] : null;
        }

        /// <summary>
        /// Paged query that passes straight through to the data layer. The total number of matches
        /// comes back through doCount.
        /// </summary>
        public static IList<AppVisitAnalyticsList> GetAllList(int pageSize, int pageIndex, out long doCount, Expression<Func<AppVisitAnalyticsList, object>> linqOrder = null, bool isDesc = false, Expression<Func<AppVisitAnalyticsList, bool>> linqWhere = null)
        {
            return MySystemDataServiceBase<AppVisitAnalyticsList>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, isDesc, linqWhere);
        }

        /// <summary>
        /// Paged query that takes several sort keys, each sort expression paired with a bool flag.
        /// </summary>
        public static IList<AppVisitAnalyticsList> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<Expression<Func<AppVisitAnalyticsList, object>>, bool> linqOrder, Expression<Func<AppVisitAnalyticsList, bool>> linqWhere = null)
        {
            return MySystemDataServiceBase<AppVisitAnalyticsList>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, linqWhere);
        }

        /// <summary>
        /// Unpaged query whose result size is controlled by count. Insert-side helpers such as
        /// DeleteList, Clear and GetModelbyIpAddress read through this overload.
        /// </summary>
        public static IList<AppVisitAnalyticsList> GetAllList(int count = 0, Expression<Func<AppVisitAnalyticsList, bool>> linqWhere = null, Expression<Func<AppVisitAnalyticsList, object>> linqOrder = null, bool isDesc = false)
        {
            return MySystemDataServiceBase<AppVisitAnalyticsList>.GetAllList(count, linqWhere, linqOrder, isDesc);
        }

        /// <summary>
        /// Unpaged query that takes several sort keys, each sort expression paired with a bool
        /// flag.
        /// </summary>
        public static IList<AppVisitAnalyticsList> GetAllList(int count, Expression<Func<AppVisitAnalyticsList, bool>> linqWhere, Dictionary<Expression<Func<AppVisitAnalyticsList, object>>, bool> linqOrder)
        {
            return MySystemDataServiceBase<AppVisitAnalyticsList>.GetAllList(count, linqWhere, linqOrder);
        }

        /// <summary>
        /// Counts the rows that match the filter, or all rows when the filter is null.
        /// </summary>
        public static long GetCount(Expression<Func<AppVisitAnalyticsList, bool>> linqWhere = null)
        {
            return MySystemDataServiceBase<AppVisitAnalyticsList>.GetCount(linqWhere);
        }

        /// <summary>
        /// Groups the filtered rows by the distinct key and projects each group with linqSelect.
        /// </summary>
        public static IList<TSelect> GetDistinctEntity<TKey, TSelect>(Expression<Func<AppVisitAnalyticsList, TKey>> distinctKeySelector, Expression<Func<AppVisitAnalyticsList, bool>> linqWhere, Expression<Func<IGrouping<TKey, AppVisitAnalyticsList>, TSelect>> linqSelect)
        {
            return MySystemDataServiceBase<AppVisitAnalyticsList>.GetDistinctEntity(distinctKeySelector, linqWhere, linqSelect);
        }

        /// <summary>
        /// Counts the distinct values of the key selector among the rows that match the filter.
        /// </summary>
        public static long GetDistinctCount<TKey>(Expression<Func<AppVisitAnalyticsList, TKey>> distinctKeySelector, Expression<Func<AppVisitAnalyticsList, bool>> linqWhere = null)
        {
            return MySystemDataServiceBase<AppVisitAnalyticsList>.GetDistinctCount(distinctKeySelector, linqWhere);
        }
    }
}
