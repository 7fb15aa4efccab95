/*
 * Manages app version records for an admin back end and for front-end reads. GetGrid and
 * GetFormValidator describe the admin list and edit form, and the same form object is reused as
 * the server-side check in Insert and Update. Insert, Update and the deletes write through
 * DAL.AppVersionInfoServices and then call RemoveCache, which clears by the Command + "_" prefix
 * that begins every cache key built by the reception queries, so cached reads are dropped after
 * each successful write. Insert and Update also publish the saved record through
 * DefaultSubscribeManager, and deletes do not. Admin list and count queries go straight to
 * MySystemDataServiceBase without caching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Lanravia.BLL
{
    /// <summary>
    /// 蓝牙音响系统 应用版本管理
    /// 创建时间2015/8/12 15:21:08
    /// </summary>
    public class AppVersionInfoManager
    {
        /// <summary>
        /// Shared prefix for the grid's data action, the permission keys checked in GetGrid (Edit,
        /// Add, Delete), the form's submit action and every cache key. Changing it changes all of
        /// these together, so the menu permissions and cached keys must follow.
        /// </summary>
        private static string Command = "AppVersionInfo";

        #region 页面加载方法
        /// <summary>
        /// 获取应用版本grid
        /// </summary>
        /// <returns>应用版本grid</returns>
        public static Lanravia.UIContextBase.FlexiGrid GetGrid()
        {
            // Built once per call and captured by the column lambdas below to turn stored enum
            // values into display text, then reused as the option lists for the two select
            // filters.
            var osList = GetAppOsTypeDictionary(); //操作系统筛选器
            var packageList = GetAppPackageTypeDictionary();//安装包类型筛选器

            // Paging is switched on. Each column pairs a header with a field name and a selector
            // lambda over the model. The AppOs and AppPackageType columns look up m.X.ToString()
            // in the dictionaries, whose keys are built the same way, so a stored enum value
            // resolves to its description. The boolean columns show a mark for true and an empty
            // string for false.
            var grid = Lanravia.UIContextBase.SimpleGrid("BluetoothSpeaker_ApiManager", Command + "List")
                .SetUsePager(true)
                .AddGridColumn(new GridColumn("ID", "ID", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return m.ID; }), false, "left", 50, false, false, ""))
                .AddGridColumn(new GridColumn("渠道", "Channel", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return m.Channel; }), false, "left", 100, false, false, ""))
                .AddGridColumn(new GridColumn("应用名称", "Title", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return m.Title; }), false, "left", 100, false, false, ""))
                .AddGridColumn(new GridColumn("版本号", "VersionCode", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return m.VersionCode; }), false, "center", 80, false, false, ""))
                .AddGridColumn(new GridColumn("版本名", "Version", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return m.Version; }), false, "left", 100, false, false, ""))
                .AddGridColumn(new GridColumn("系统类型", "AppOs", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return osList.GetStringValue(m.AppOs.ToString()); }), false, "center", 80, false, false, ""))
                .AddGridColumn(new GridColumn("更新方式", "AppPackageType", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return packageList.GetStringValue(m.AppPackageType.ToString()); }), false, "center", 80, false, false, ""))
                .AddGridColumn(new GridColumn("是否发行", "IsSue", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return m.IsSue ? "是" : ""; }), false, "center", 80, false, false, ""))
                .AddGridColumn(new GridColumn("静默更新", "IsSilence", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return m.IsSilence ? "是" : ""; }), false, "center", 80, false, false, ""))
                .AddGridColumn(new GridColumn("强制更新", "IsForce", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return m.IsForce ? "是" : ""; }), false, "center", 80, false, false, ""))
                .AddGridColumn(new GridColumn("更新内容", "Content", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return m.Content; }), false, "left", 80, false, false, ""))

                .AddGridColumn(new GridColumn("更新时间", "lastTime", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return m.LastTime.FormatTime(); }), false, "center", 120, false, false, ""))
                .AddGridColumn(new GridColumn("更新IP", "lastIp", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return m.LastIp; }), false, "center", 100, false, false, ""));


            // Action buttons are added only when a signed-in principal with a UserModel exists.
            // Without one, the grid still loads with its columns and search fields but offers no
            // edit, add or delete actions.
            var _Admin = Lanravia.AuthorizeIHelper.GetPrincipal<Models.PermissionsAdmin>();
            if (_Admin != null && _Admin.UserModel != null)
            {
                // Each button is gated by its own menu key, for example "AppVersionInfoEdit", so a
                // user can hold edit rights without delete rights. The edit column's URL carries
                // an {id} placeholder, and the row's ID is supplied by the selector lambda.
                if (Lanravia.AdminHelper.CheckMenus(_Admin.UserModel, Command + "Edit").success)
                {
                    grid.AddGridColumnButton(new GridColumnButton("BluetoothSpeaker_Manager", Lanravia.Enum.GridColumnButtonType.edit, "修改", "Edit_ID", GridServiceFun.Creat<Models.AppVersionInfo>(m => { return m.ID; }), "edit", Command + "Edit?id={id}", "", false, "center", 60, false, false));
                }

                // The add button opens the "AppVersionInfoAdd" action; it is a toolbar button
                // rather than a per-row column.
                if (Lanravia.AdminHelper.CheckMenus(_Admin.UserModel, Command + "Add").success)
                {
                    grid.AddGridButton(new GridButton("BluetoothSpeaker_Manager", Lanravia.Enum.GridButtonType.separator01, "Add", "添加", Command + "Add", "add", " "));
                }

                // The delete toolbar button posts to "AppVersionInfoDelete"; only users whose
                // menus include that key see it.
                if (Lanravia.AdminHelper.CheckMenus(_Admin.UserModel, Command + "Delete").success)
                {
                    grid.AddGridButton(new GridButton("BluetoothSpeaker_ApiManager", Lanravia.Enum.GridButtonType.delete, "Delete", "删除", Command + "Delete", "delete", " "));
                }
            }

            // The two select filters reuse osList and packageList, so filter values use the same
            // enum-name keys as the grid columns. MinTime and MaxTime share one label and form a
            // date range on the add time. The field names given here are the names the search
            // submits.
            grid.AddGridSearch(new GridSearch(Lanravia.Enum.DoNetControl.SelectQuery, false, "AppOs", "请选择系统类型", "", 0, osList, ""))
                .AddGridSearch(new GridSearch(Lanravia.Enum.DoNetControl.SelectQuery, false, "AppPackageType", "请选择更新方式", "", 0, packageList, ""))
                .AddGridSearch(new GridSearch(Lanravia.Enum.DoNetControl.input, true, "Channel", "渠道", "", 100, "", ""))
                .AddGridSearch(new GridSearch(Lanravia.Enum.DoNetControl.input, true, "Title", "应用名称", "", 100, "", ""))
                .AddGridSearch(new GridSearch(Lanravia.Enum.DoNetControl.datatime, true, "MinTime", "添加时间", "", 100, "", ""))
                .AddGridSearch(new GridSearch(Lanravia.Enum.DoNetControl.datatime, true, "MaxTime", "添加时间", "", 100, "", ""));

            // Returned unbuilt-upon; the caller renders it and serves its "AppVersionInfoList"
            // data action.
            return grid;
        }

        /// <summary>
        /// 获取插入或修改窗口
        /// </summary>
        /// <param name="noId">判断修改的时候是那条记录</param>
        /// <returns>页面窗口结构</returns>
        public static Lanravia.UIContextBase.FormValidator GetFormValidator(string groupName, string noId = "")
        {
            // Builds the form that posts to "AppVersionInfoManager_GetUpdate". Insert and Update
            // call this with group "1" and run Check on it, so any validator added or loosened
            // here changes what the server accepts as well as what the page shows.
            return Lanravia.UIContextBase.SimpleFormValidator("基本设置", Command + "Manager_GetUpdate")
                .SetGroup(groupName)
                  .AddFormValidatorItem(op =>
                  {
                      // A length range of "0" to "100" lets an empty channel pass while capping it
                      // at 100 characters; the title field below follows the same rule.
                      op.Creat<Models.AppVersionInfo>("渠道", m => m.Channel, Lanravia.Enum.DoNetControl.input)
                               .SetDefaultValue("")
                               .SetOnShow("请输入渠道", "请输入渠道")
                                .SetInputValidator(new InputValidator(Lanravia.Enum.FormValidType.length, "0", "100", "渠道请输入100字符以内", true));
                  })
                 .AddFormValidatorItem(op =>
                  {
                      op.Creat<Models.AppVersionInfo>("应用名称", m => m.Title, Lanravia.Enum.DoNetControl.input)
                               .SetDefaultValue("")
                               .SetOnShow("请输入应用名称", "请输入应用名称", "请输入应用名称")
                                .SetInputValidator(new InputValidator(Lanravia.Enum.FormValidType.length, "0", "100", "应用名称请输入100字符以内", true));
                  })
                 .AddFormValidatorItem(op =>
                 {
                     // Version name allows 0 to 50 characters, a tighter cap than the channel and
                     // title fields.
                     op.Creat<Models.AppVersionInfo>("版本名", m => m.Version, Lanravia.Enum.DoNetControl.input)
                              .SetDefaultValue("")
                              .SetOnShow("请输入版本名", "请输入版本名", "请输入版本名")
                              .SetInputValidator(new InputValidator(Lanravia.Enum.FormValidType.length, "0", "50", "版本名请输入50字符以内", true));
                 })
                 .AddFormValidatorItem(op =>
                 {
                     // Both the upper bound and the message's quoted range are built from
                     // long.MaxValue, so they stay in step if that bound is changed.
                     op.Creat<Models.AppVersionInfo>("版本号", m => m.VersionCode, Lanravia.Enum.DoNetControl.input)
                    .SetDefaultValue("")
                  .SetOnShow("请输入版本号", "请输入版本号", "请输入版本号")
                  .SetInputValidator(new InputValidator(Lanravia.Enum.FormValidType.length, "0", long.MaxValue.ToString(), "版本号请输入[0," + long.MaxValue.ToString() + "]区间的数字", true));
                 })
                  .AddFormValidatorItem(op =>
                  {
                      // A minimum of "1" makes a selection required here, unlike the text fields
                      // above whose minimum is "0". The options come from GetAppOsTypeDictionary,
                      // so the submitted value is an enum name.
                      op.Creat<Models.AppVersionInfo>("系统类型", m => m.AppOs, Lanravia.Enum.DoNetControl.SelectQuery)
                        .SetDefaultValue("")
                      .SetParam(GetAppOsTypeDictionary())
                      .SetOnShow("请选择系统类型", "请选择系统类型", "请选择系统类型")
                      .SetInputValidator(new InputValidator(Lanravia.Enum.FormValidType.length, "1", long.MaxValue.ToString(), "请选择系统类型", true));
                  })
                      .AddFormValidatorItem(op =>
                  {
                      // Same required-select rule as the system type, fed by
                      // GetAppPackageTypeDictionary.
                      op.Creat<Models.AppVersionInfo>("更新方式", m => m.AppPackageType, Lanravia.Enum.DoNetControl.SelectQuery)
                        .SetDefaultValue("")
                      .SetParam(GetAppPackageTypeDictionary())
                      .SetOnShow("请选择更新方式", "请选择更新方式", "请选择更新方式")
                      .SetInputValidator(new InputValidator(Lanravia.Enum.FormValidType.length, "1", long.MaxValue.ToString(), "请选择更新方式", true));
                  })

                  .AddFormValidatorItem(op =>
                  {
                      // The boolean fields carry no validator, so Check accepts them as submitted.
                      // The first SetOnShow argument holds both choice labels joined by "|".
                      op.Creat<Models.AppVersionInfo>("是否发布", m => m.IsSue, Lanravia.Enum.DoNetControl.Bool)
                        .SetDefaultValue("")
                      .SetOnShow("发布|不发布", "请选择是否发布应用");
                  })
                   .AddFormValidatorItem(op =>
                   {
                       op.Creat<Models.AppVersionInfo>("是否静默更新", m => m.IsSilence, Lanravia.Enum.DoNetControl.Bool)
                         .SetDefaultValue("")
                       .SetOnShow("静默更新|弹窗更新", "请选择是否静默更新");
                   })
                    .AddFormValidatorItem(op =>
                    {
                        op.Creat<Models.AppVersionInfo>("是否强制更新", m => m.IsForce, Lanravia.Enum.DoNetControl.Bool)
                          .SetDefaultValue("")
                        .SetOnShow("强制更新|可选更新", "请选择是否强制更新");
                    })
                     .AddFormValidatorItem(op =>
                     {
                         // The download URL is required, with 1 to 200 characters, unlike the
                         // other free-text fields.
                         op.Creat<Models.AppVersionInfo>("下载地址", m => m.Url, Lanravia.Enum.DoNetControl.input)
                                .SetDefaultValue("")
                                .SetOnShow("请输入下载地址", "请输入下载地址", "请输入下载地址")
                                 .SetInputValidator(new InputValidator(Lanravia.Enum.FormValidType.length, "1", "200", "下载地址请输入200字符以内", true));
                     })
                   .AddFormValidatorItem(op =>
                   {
                       // Content uses an HTML input control and allows up to 1000 characters,
                       // empty included.
                       op.Creat<Models.AppVersionInfo>("更新内容", m => m.Content, Lanravia.Enum.DoNetControl.InputHtml)
                              .SetDefaultValue("")
                              .SetOnShow("请输入更新内容", "请输入更新内容", "请输入更新内容")
                               .SetInputValidator(new InputValidator(Lanravia.Enum.FormValidType.length, "0", "1000", "更新内容请输入1000字符以内", true));
                   });
        }
        #endregion

        #region 字典
        /// <summary>
        /// 操作系统类型
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string , string> GetAppOsTypeDictionary()
        {
            // Keys are each enum value's ToString text and values are its description, matching
            // the lookups in GetGrid's columns and the values the select fields submit.
            // ToDictionary throws if two entries produce the same key.
            return Lanravia.EnumExtensions.GetValueEnumList<Lanravia.Enum.AppOsType>(Lanravia.Enum.AppOsType.android).ToDictionary(x => x.Value.ToString(), x => x.Value.Lanravia_GetDescription());
        }

        /// <summary>
        /// 安装包类型
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetAppPackageTypeDictionary()
        {
            // Same key and value shape as the OS dictionary, built from AppPackageType.
            return Lanravia.EnumExtensions.GetValueEnumList<Lanravia.Enum.AppPackageType>(Lanravia.Enum.AppPackageType.AllApp).ToDictionary(x => x.Value.ToString(), x => x.Value.Lanravia_GetDescription());
        }
        #endregion

        #region cache
        /// <summary>
        /// Every cache key in this class is formatted as "AppVersionInfo_..." from Command, so
        /// removing by the "AppVersionInfo_" prefix drops all cached reception lists and single
        /// records at once.
        /// </summary>
        public static void RemoveCache()
        {
            Lanravia.CacheHelper.RemoveStart(Command + "_");
        }
        #endregion



        #region 处理方法

        /// <summary>
        /// 增加  AppVersionInfo
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static Lanravia.ResultModel Insert(Models.AppVersionInfo model)
        {
            // Steps run in a fixed order: null check, form validation, then stamps, then the DAL
            // write. Result codes 1000 to 1003 identify which step ended the call.
            var _rm = new ResultModel(Command);
            if (model == null)
            {
                _rm.Set(false, 1000, "获取信息失败！");
                return _rm;
            }
            // The validator's result replaces _rm entirely, so a failed check returns the
            // validator's own message and code. On success the result's command is reset just
            // below.
            _rm = GetFormValidator("1").Check(model);
            if (_rm.success == false)
            {
                return _rm;
            }
            _rm.Set(Command);

            // A new record gets the same time and IP for both the add and the last-change fields,
            // so the two pairs only diverge after an Update.
            model.AddTime = Lanravia.TimeHelper.Now;
            model.AddIp = Lanravia.IPUrlHelper.GetIP();
            model.LastTime = model.AddTime;
            model.LastIp = model.AddIp;
            // The DAL returns the new key, and a value of 0 or less is read as a failed insert.
            // Assigning it to model.ID lets the success result and the published message carry the
            // real ID.
            model.ID = DAL.AppVersionInfoServices.Insert(model);
            if (model.ID > 0)
            {
                // The cache is cleared before publishing, so a read prompted by the notification
                // does not return a cached list that lacks the new version.
                RemoveCache();
                #region 订阅推送
                DefaultSubscribeManager.Instanse.PublishAsync(model);
                #endregion
                // The saved model, now holding its ID and stamps, is returned as the result's
                // data.
                _rm.Set(true, 1002, "操作成功！", model);
            }
            else
            {
                _rm.Set(false, 1003, "操作失败！");
            }


            return _rm;
        }

        /// <summary>
        /// 修改  AppVersionInfo
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static Lanravia.ResultModel Update(Models.AppVersionInfo model)
        {
            // Mirrors Insert with codes 2000 to 2004, and adds a lookup of the stored record
            // before writing.
            var _rm = new Lanravia.ResultModel(Command);
            if (model == null)
            {
                _rm.Set(false, 2000, "获取信息失败！");
                return _rm;
            }
            // The whole incoming model is validated even though only form fields are copied later,
            // so a request missing a required field such as Url fails here.
            _rm = GetFormValidator("1").Check(model);
            if (_rm.success == false)
            {
                return _rm;
            }
            _rm.Set(Command);

            // The stored record, not the incoming model, is what gets saved; an ID that matches
            // nothing returns code 2002 without touching the database.
            var _update = GetModelbyId(model.ID);
            if (_update == null)
            {
                _rm.Set(false, 2002, "未找到该信息！");
                return _rm;
            }
            // The copy is driven by the form's own item list, the same list used for validation,
            // so the set of fields an edit can change follows GetFormValidator.
            UI.SetChangeValue(_update, model, GetFormValidator("1").GetFormValidatorItemArray());

            // Stamped after the copy so the form data cannot overwrite the last-change time and
            // IP; AddTime and AddIp are left as stored.
            _update.LastTime = Lanravia.TimeHelper.Now;
            _update.LastIp = Lanravia.IPUrlHelper.GetIP();
            if (DAL.AppVersionInfoServices.Update(_update))
            {
                RemoveCache();
                #region 订阅推送
                // Subscribers receive the merged stored record rather than the request model.
                DefaultSubscribeManager.Instanse.PublishAsync(_update);
                #endregion
                _rm.Set(true, 2003, "操作成功！", _update);
            }
            else
            {
                _rm.Set(false, 2004, "操作失败！");
            }
            return _rm;

        }

        /// <summary>
        /// 删除  AppVersionInfo
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Lanravia.ResultModel DeletebyId(long id)
        {
            // Deleting by ID never publishes a notification, unlike Insert and Update.
            var _rm = new Lanravia.ResultModel(Command);
            var _model = GetModelbyId(id);
            // A missing record counts as success with code 3000 and data 0, so repeating a delete
            // does not report an error. In that case neither the DAL nor RemoveCache is called.
            if (_model == null)
            {
                _rm.Set(true, 3000, "操作成功！", 0);
                return _rm;
            }
            // Only a true result from the DAL clears the cache; a false one leaves cached reads as
            // they were and returns code 3003.
            if (DAL.AppVersionInfoServices.DeletebyId(id))
            {
                RemoveCache();
                _rm.Set(true, 3002, "操作成功！");
            }
            else
            {
                _rm.Set(false, 3003, "操作失败！");
            }
            return _rm;
        }
        /// <summary>
        /// 删除  AppVersionInfo
        /// </summary>
        /// <param name="idlist"></param>
        /// <returns></returns>
        public static Lanravia.ResultModel DeleteList(IList<long> idlist)
        {
            var _rm = new Lanravia.ResultModel(Command);
            // A null or empty list is rejected with code 4000 before any DAL call. Non-empty lists
            // are passed through without checking that the IDs exist, so the outcome rests on the
            // DAL's boolean.
            if (idlist == null || idlist.Count == 0)
            {
                _rm.Set(false, 4000, "请选择要删除的信息！");
                return _rm;
            }
            if (DAL.AppVersionInfoServices.DeleteList(idlist))
            {
                RemoveCache();
                _rm.Set(true, 4004, "操作成功！");
            }
            else
            {
                _rm.Set(false, 4005, "操作失败！");
            }
            return _rm;
        }


        #endregion

        #region 返回列表方法
        /// <summary>
        /// 获取 AppVersionInfo by id
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns>AppVersionInfo</returns>
        public static Lanravia.Models.AppVersionInfo GetModelbyId(long ID)
        {
            // Uncached direct read. Update and DeletebyId rely on it to see the current row rather
            // than a cached copy.
            return Lanravia.DAL.AppVersionInfoServices.GetModelbyId(ID);
        }

        /// <summary>
        /// 获取记录 AppVersionInfo
        /// </summary>  
        /// <param name="pageIndex">当前页</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="doCount">总记录数</param>
        /// <param name="linqOrder">排序字段</param>
        /// <param name="isDesc">是否排序</param>
        /// <param name="linqWhere">筛选条件</param>
        /// <returns>AppVersionInfo</returns>
        public static IList<Lanravia.Models.AppVersionInfo> GetAllList(int pageSize, int pageIndex, out long doCount, System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, object>> linqOrder = null, bool isDesc = false, System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, bool>> linqWhere = null)
        {
            // Admin paging passes null order and filter straight to the data layer, without the
            // defaults or caching the reception overloads add.
            return MySystemData.MySystemDataServiceBase<Models.AppVersionInfo>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, isDesc, linqWhere);
        }
        /// <summary>
        /// 获取记录  AppVersionInfo
        /// </summary>
        /// <param name="pageIndex">当前页</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="doCount">总记录数</param>
        /// <param name="linqOrder">排序字段</param>
        /// <param name="linqWhere">筛选条件</param>
        /// <returns>AppVersionInfo</returns>
        public static IList<Lanravia.Models.AppVersionInfo> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, object>>, bool> linqOrder, System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, bool>> linqWhere = null)
        {
            // In this form each ordering expression maps to its own descending flag, so several
            // sort keys can be combined.
            return MySystemData.MySystemDataServiceBase<Models.AppVersionInfo>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, linqWhere);
        }

        /// <summary>
        /// 获取 AppVersionInfo
        /// </summary>
        /// <param name="count">等到多少条记录，<1不限制</param>
        /// <param name="linqWhere">筛选条件</param>
        /// <param name="linqOrder">排序字段</param>
        /// <param name="isDesc">默认不倒序</param>
        /// <returns>AppVersionInfo</returns>
        public static IList<Lanravia.Models.AppVersionInfo> GetAllList(int count = 0, System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, bool>> linqWhere = null, System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, object>> linqOrder = null, bool isDesc = false)
        {
            // Uncached, so admin pages always show the data as currently stored.
            return MySystemData.MySystemDataServiceBase<Models.AppVersionInfo>.GetAllList(count, linqWhere, linqOrder, isDesc);
        }
        /// <summary>
        /// 获取记录  AppVersionInfo
        /// </summary>
        /// <param name="count">获取多少条记录，<1为不限制</param>
        /// <param name="linqWhere">筛选条件</param>
        /// <param name="linqOrder">排序字段</param>
        /// <returns>AppVersionInfo</returns>
        public static IList<Lanravia.Models.AppVersionInfo> GetAllList(int count, System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, bool>> linqWhere, Dictionary<System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, object>>, bool> linqOrder)
        {
            return MySystemData.MySystemDataServiceBase<Models.AppVersionInfo>.GetAllList(count, linqWhere, linqOrder);
        }


        /// <summary>
        /// 获取 AppVersionInfo 个数
        /// </summary>
        /// <param name="linqWhere">筛选条件</param>
        /// <returns>AppVersionInfo</returns>
        public static long GetCount(System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, bool>> linqWhere = null)
        {
            // Uncached count; a null filter is passed through unchanged.
            return MySystemData.MySystemDataServiceBase<Models.AppVersionInfo>.GetCount(linqWhere);
        }

        #region 前台OrWeiChat api 的数据查询

        /// <summary>
        /// 获取记录  AppVersionInfo
        /// </summary>
        /// <param name="count">获取多少条记录，<1为不限制</param>
        /// <param name="linqWhere">筛选条件</param>
        /// <param name="linqOrder">排序字段</param>
        /// <param name="isDesc">是否倒序</param>
        /// <returns>AppVersionInfo</returns>
        public static IList<Lanravia.Models.AppVersionInfo> GetReceptionAllList(int count, System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, bool>> linqWhere, System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, object>> linqOrder, bool isDesc)
        {
            // A null filter becomes an always-true predicate, which keeps the query unfiltered and
            // gives ToCacheKey an expression to turn into key text.
            if (linqWhere == null)
            {
                linqWhere = MyExtensions.True<Models.AppVersionInfo>();
            }

            if (linqOrder == null)
            {
                // Defaults to sorting by ID, ascending unless isDesc is true.
                linqOrder = model => model.ID;
            }
            // The key holds every input. With count 0 and isDesc false it reads
            // "AppVersionInfo_GetReceptionAllList_0_<filter key>_<order key>_False". Two calls
            // with the same filter but a different count or direction are cached apart, and all of
            // them start with the prefix RemoveCache clears.
            return CacheHelper.GetOrSet(string.Format("{0}_GetReceptionAllList_{1}_{2}_{3}_{4}", Command, count, linqWhere.ToCacheKey(), linqOrder.ToCacheKey(), isDesc), () =>
            {
                return MySystemData.MySystemDataServiceBase<Models.AppVersionInfo>.GetAllList(count, linqWhere, linqOrder, isDesc);

            });
        }

        /// <summary>
        /// 获取记录  AppVersionInfo
        /// </summary>
        /// <param name="count">等到多少条记录，<1不限制</param>
        /// <param name="linqWhere">筛选条件</param>
        /// <param name="linqOrder">排序字段</param>
        /// <returns>AppVersionInfo</returns>
        public static IList<Lanravia.Models.AppVersionInfo> GetReceptionAllList(int count, System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, bool>> linqWhere, Dictionary<System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, object>>, bool> linqOrder = null)
        {

            // Same null-filter rule as the overload above, so every cache key has filter text.
            if (linqWhere == null)
            {
                linqWhere = MyExtensions.True<Models.AppVersionInfo>();
            }
            if (linqOrder == null)
            {
                // The default order sorts by VersionCode first and then ID, both with the flag set
                // to true. ID acts as the tie-breaker when two rows share a version code.
                linqOrder = new Dictionary<System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, object>>, bool>();
                linqOrder.Add(model => model.VersionCode, true);
                linqOrder.Add(model => model.ID, true);
            }
            // This key has no direction part, because direction is carried inside the ordering
            // dictionary's key text.
            return CacheHelper.GetOrSet(string.Format("{0}_GetReceptionAllList_{1}_{2}_{3}", Command, count, linqWhere.ToCacheKey(), linqOrder.ToCacheKey()), () =>
            {
                return MySystemData.MySystemDataServiceBase<Models.AppVersionInfo>.GetAllList(count, linqWhere, linqOrder);

            });

        }
        /// <summary>
        /// 获取 AppVersionInfo
        /// </summary>
        /// <param name="linqWhere">筛选条件</param>
        /// <param name="linqOrder">排序字段</param>
        /// <returns>AppVersionInfo</returns>
        public static Lanravia.Models.AppVersionInfo GetReceptionModel(System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, bool>> linqWhere, Dictionary<System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, object>>, bool> linqOrder = null)
        {
            if (linqWhere == null)
            {
                linqWhere = MyExtensions.True<Models.AppVersionInfo>();
            }
            if (linqOrder == null)
            {
                linqOrder = new Dictionary<System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, object>>, bool>();
                linqOrder.Add(model => model.VersionCode, true);
                linqOrder.Add(model => model.ID, true);
            }
            // The count part is fixed at 1 and the segment name differs from the list keys, so a
            // cached single record never shares a key with a cached list.
            return CacheHelper.GetOrSet(string.Format("{0}_GetReceptionModel_{1}_{2}_{3}", Command, 1, linqWhere.ToCacheKey(), linqOrder.ToCacheKey()), () =>
            {
                 // Takes one row under the default or given order; with the default, that is the
                 // first row when sorted by VersionCode and then ID.
                 var _list = MySystemData.MySystemDataServiceBase<Models.AppVersionInfo>.GetAllList(1, linqWhere, linqOrder);
                 // A null or empty result yields null, so callers must handle the case where no
                 // version matches the filter.
                 if (_list != null && _list.Count > 0)
                 {
                     return _list[0];
                 }
                 return null;
            });
        }

        /// <summary>
        /// 获取记录  AppVersionInfo
        /// </summary>  
        /// <param name="pageIndex">当前页</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="doCount">总记录数</param>
        /// <param name="linqOrder">排序字段</param>
        /// <param name="linqWhere">筛选条件</param>
        /// <returns>AppVersionInfo</returns>
        public static IList<Lanravia.Models.AppVersionInfo> GetReceptionAllList(int pageSize, int pageIndex, out long doCount, System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, bool>> linqWhere = null, Dictionary<System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, object>>, bool> linqOrder = null)
        {

            // Gets the same default filter and order as the other reception overloads but is not
            // cached. The out parameter doCount cannot be assigned inside a lambda, so the query
            // cannot run inside a GetOrSet factory.
            if (linqWhere == null)
            {
                linqWhere = MyExtensions.True<Models.AppVersionInfo>();
            }
            if (linqOrder == null)
            {
                linqOrder = new Dictionary<System.Linq.Expressions.Expression<Func<Lanravia.Models.AppVersionInfo, object>>, bool>();
                linqOrder.Add(model => model.VersionCode, true);
                linqOrder.Add(model => model.ID, true);
            }
            return MySystemData.MySystemDataServiceBase<Models.AppVersionInfo>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, linqWhere);
        }
        #endregion
        #endregion
    }
}
