/*
 * Serves admin HTTP POST endpoints for app version records, app visit records, Bluetooth commands,
 * Bluetooth command parameter configs and one Bluetooth app configuration. List endpoints read
 * paging from the posted form and clamp it. They build a predicate from a JSON query model by
 * ANDing on only the fields that are filled in, then pass paging, sort keys and predicate to the
 * matching BLL manager's GetAllList and wrap the page with that manager's grid definition. Write
 * endpoints fill a new entity or an ID list from posted values, call the manager, then write a
 * permissions log entry on both success and failure using the current admin's ID, user name and
 * name. Every response goes through SetCurrentPostLang before it is returned.
 */
using Lanravia.Controllers;
using Lanravia.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Http;

namespace Lanravia.Controllers
{
    /// <summary>
    /// 蓝牙音箱管理 API
    /// </summary>
    public class BluetoothSpeaker_ApiManagerController : MyApiController
    {
        #region 获取应用版本管理列表
        #region 获取应用版本管理列表 

        /// <summary>
        /// 获取应用版本管理列表
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("AppVersionInfoList", false)]
        [Description("获取应用版本管理列表")] 
        public ResultModel AppVersionInfoList(long webId, [System.Web.Http.FromBody]GetAppVersionInfoListModel model )
        {
            // Created as unsuccessful under the action name; the Set call below overwrites it with
            // success and the grid JSON once the query has run.
            var result = new ResultModel("AppVersionInfoList", 0, false);
            // The page number comes from the posted "page" field and defaults to 1; the page size
            // comes from "rp" and defaults to 23 when absent.
            int page = PostHelper.GetInt("page", 1);
            int pageSize = PostHelper.GetInt("rp", 23);
            // Clamping: page 0 or -3 becomes 1; rp 0 or 2500 becomes 20, while rp 500 is kept. An
            // absent rp therefore gives 23, but an out-of-range one gives 20.
            if (page < 1) page = 1;
            if (pageSize < 1 || pageSize > 2000) pageSize = 20;
            // Filled by GetAllList through its out parameter and then passed to ToResultJson with
            // the page.
            long pageCount = 0;

            // Starting predicate for the filter. Each filled-in field of model is ANDed onto it,
            // and null or blank fields add no condition. The fields are read directly, so model
            // must be bound from the request body.
            var condition = MyExtensions.True<AppVersionInfo>();

            // Title and Channel match by substring through Contains, while the enum and time
            // fields below match exactly or by range. Whitespace-only strings count as absent.
            if (!string.IsNullOrWhiteSpace(model.Title))
                condition = condition.And(li => li.Title.Contains(model.Title));

            if (!string.IsNullOrWhiteSpace(model.Channel))
                condition = condition.And(li => li.Channel.Contains(model.Channel));

            // AppOs and AppPackageType are nullable enums; null skips the filter, and any set
            // value must match exactly.
            if (model.AppOs != null)
                condition = condition.And(li => li.AppOs == model.AppOs);

            if (model.AppPackageType != null)
                condition = condition.And(li => li.AppPackageType == model.AppPackageType);

            // MinTime and MaxTime are both inclusive bounds on AddTime and can be given alone.
            // When MinTime equals MaxTime, only rows with exactly that AddTime match.
            if (model.MinTime != null)
                condition = condition.And(li => li.AddTime >= model.MinTime);

            if (model.MaxTime != null)
                condition = condition.And(li => li.AddTime <= model.MaxTime);

            // The sort dictionary lists VersionCode first and ID second, each with flag true. The
            // paged list and the total used for pageCount both come from this single call.
            var list = BLL.AppVersionInfoManager.GetAllList(pageSize, page, out pageCount, new Dictionary<System.Linq.Expressions.Expression<Func<AppVersionInfo, dynamic>>, bool>() { { m => m.VersionCode, true }, { m => m.ID, true } }, condition);

            // ToResultJson combines the manager's grid definition with the requested page, the
            // pageCount filled in above and the fetched list.
            result.Set(true, 0, "获取数据成功！", SystemUIHelper.ToResultJson(BLL.AppVersionInfoManager.GetGrid(), page, pageCount, list));
            return result.SetCurrentPostLang();
        }
        #endregion
        #endregion

        #region 编辑应用版本管理
        #region  编辑应用版本管理信息

        /// <summary>
        /// 编辑应用版本管理
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("AppVersionInfoEdit", false)]
        [Description("编辑应用版本管理")] 
        public ResultModel AppVersionInfoEdit(long webId)
        {
            // Replaced outright by the result of Update below, so only its action name matters if
            // that call throws.
            ResultModel model = new ResultModel("AppVersionInfoEditAPI", 0, false);
            // Principal of the calling admin; its UserModel supplies the ID, UserName and Name
            // written into both log branches.
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            AppVersionInfo item = new AppVersionInfo();
            // The target ID is read from "id" before the posted values are copied, and becomes 0
            // when missing. infoName captures it right away for the log text.
            item.ID = PostHelper.GetLong("id", 0);
            string infoName = "修改应用版本管理[ID:" + item.ID + "]";
            // Copies the posted fields listed by validator set "1" onto item. The add endpoint
            // uses the same set, so edit and add accept the same fields.
            UI.GetPostValue(item, BLL.AppVersionInfoManager.GetFormValidator("1").formValidatorArray);//从页面获取值
            // The manager's ResultModel becomes the response; its success flag picks the log
            // branch and its showMessage is appended to the failure log text.
            model = BLL.AppVersionInfoManager.Update(item);
            // A log entry is written in both branches with item as payload, so failed edits are
            // recorded too.
            if (model.success)
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.AppVersionInfoLogType.AppVersionInfoList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName, item);
                // On success the client receives "location" as content; add returns "?lid=" and
                // delete returns an empty string.
                model.content = "location";
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.AppVersionInfoLogType.AppVersionInfoList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage, item);
            }
            return model.SetCurrentPostLang();
        }

        #endregion
        #endregion

        #region  添加应用版本管理
        #region 添加应用版本管理信息

        /// <summary>
        /// 添加应用版本管理
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("AppVersionInfoAdd", false)]
        [Description("添加应用版本管理")] 
        public ResultModel AppVersionInfoAdd(long webId)
        {
            // Replaced by the result of Insert below.
            ResultModel model = new ResultModel("AppVersionInfoAddAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            AppVersionInfo item = new AppVersionInfo();
            // Posted values are copied before infoName is built, because infoName reads
            // item.Title. If the order were swapped, the log text would carry no title.
            UI.GetPostValue(item, BLL.AppVersionInfoManager.GetFormValidator("1").formValidatorArray);//从页面获取值
            string infoName = "添加应用版本管理[" + item.Title + "]";
            // No ID is read here; Insert receives the entity exactly as filled from the posted
            // form.
            model = BLL.AppVersionInfoManager.Insert(item);
            if (model.success)
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.AppVersionInfoLogType.AppVersionInfoList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName, item);
                // Success content for this add is the fixed string "?lid=" with nothing after it.
                model.content = "?lid=";
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.AppVersionInfoLogType.AppVersionInfoList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage, item);
            }
            return model.SetCurrentPostLang();
        }

        #endregion
        #endregion

        #region  删除应用版本管理
        #region 删除应用版本管理信息

        /// <summary>
        /// 删除应用版本管理
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("AppVersionInfoDelete", false)]
        [Description("删除应用版本管理")] 
        public ResultModel AppVersionInfoDelete(long webId)
        {
            ResultModel model = new ResultModel("AppVersionInfoDeleteAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            // "id" is parsed as a comma-separated list of longs; for example "3,7,12" yields 3, 7
            // and 12.
            var idList = PostHelper.GetLongList("id", ',');
            // A null or empty list fails with code 10000 before the manager is called, and no log
            // entry is written for it.
            if (idList == null || idList.Count == 0)
            {
                model.Set(false, 10000, "请选择要操作的信息", null);
                return model.SetCurrentPostLang();
            }
            // The IDs are embedded as JSON in the log text, so the example above reads "[3,7,12]".
            string infoName = "删除应用版本管理[ID:" + JsonHelper.ToJsonString(idList) + "]资料";
            model = BLL.AppVersionInfoManager.DeleteList(idList);
            if (model.success)
            {
                // The log payload here is the ID list itself, not an entity.
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.AppVersionInfoLogType.AppVersionInfoList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName, idList);
                model.content = "";
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.AppVersionInfoLogType.AppVersionInfoList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage, idList);
            }
            return model.SetCurrentPostLang();
        }
        #endregion

        #endregion

        #region 获取App访问列表
        #region 获取App访问列表 

        /// <summary>
        /// 获取App访问列表
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("AppVisitAnalyticsListList", false)]
        [Description("获取App访问列表")] 
        public ResultModel AppVisitAnalyticsListList(long webId, [System.Web.Http.FromBody]GetAppVisitAnalyticsListListModel model )
        {
            // Same paging rules as the app version list: defaults 1 and 23, with out-of-range
            // sizes replaced by 20.
            var result = new ResultModel("AppVisitAnalyticsListList", 0, false);
            int page = PostHelper.GetInt("page", 1);
            int pageSize = PostHelper.GetInt("rp", 23);
            if (page < 1) page = 1;
            if (pageSize < 1 || pageSize > 2000) pageSize = 20;
            long pageCount = 0;

            // Every string filter on this list uses exact equality, unlike the substring filters
            // on titles elsewhere. A partial client ID, IP or URL therefore matches nothing.
            var condition = MyExtensions.True<AppVisitAnalyticsList>();

            if (!string.IsNullOrWhiteSpace(model.ClientId))
                condition = condition.And(li => li.ClientId == model.ClientId);

            if (!string.IsNullOrWhiteSpace(model.ClientIP))
                condition = condition.And(li => li.ClientIP == model.ClientIP);

            if (!string.IsNullOrWhiteSpace(model.PageUrl))
                condition = condition.And(li => li.PageUrl == model.PageUrl);

            // AppOsType is a nullable enum, and VersionCode and HttpCode are nullable ints. Null
            // skips the filter, while 0 is a real value and filters for 0.
            if (model.AppOsType != null)
                condition = condition.And(li => li.AppOsType == model.AppOsType);

            if (model.VersionCode != null)
                condition = condition.And(li => li.VersionCode == model.VersionCode);

            if (model.HttpCode != null)
                condition = condition.And(li => li.HttpCode == model.HttpCode);

            // Province and City are also exact-match filters, skipped when blank.
            if (!string.IsNullOrWhiteSpace(model.Province))
                condition = condition.And(li => li.Province == model.Province);

            if (!string.IsNullOrWhiteSpace(model.City))
                condition = condition.And(li => li.City == model.City);

            // The AddTime bounds are inclusive on both ends.
            if (model.MinTime != null)
                condition = condition.And(li => li.AddTime >= model.MinTime);

            if (model.MaxTime != null)
                condition = condition.And(li => li.AddTime <= model.MaxTime);

            // Sorted by ID alone, with flag true.
            var list = BLL.AppVisitAnalyticsListManager.GetAllList(pageSize, page, out pageCount, new Dictionary<System.Linq.Expressions.Expression<Func<AppVisitAnalyticsList, dynamic>>, bool>() { { m => m.ID, true } }, condition);

            result.Set(true, 0, "获取数据成功！", SystemUIHelper.ToResultJson(BLL.AppVisitAnalyticsListManager.GetGrid(), page, pageCount, list));
            return result.SetCurrentPostLang();
        }
        #endregion
        #endregion

        #region 删除App访问信息
        #region 删除App访问信息信息

        /// <summary>
        /// 删除App访问信息
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("AppVisitAnalyticsListDelete", false)]
        [Description("删除App访问信息")] 
        public ResultModel AppVisitAnalyticsListDelete(long webId)
        {
            // Replaced by the DeleteList result unless the ID list is empty.
            ResultModel model = new ResultModel("AppVisitAnalyticsListDeleteAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            // Same comma-separated ID parsing and empty-list guard as the other delete endpoints.
            var idList = PostHelper.GetLongList("id", ',');
            if (idList == null || idList.Count == 0)
            {
                model.Set(false, 10000, "请选择要操作的信息", null);
                return model.SetCurrentPostLang();
            }
            string infoName = "删除App访问信息[ID:" + JsonHelper.ToJsonString(idList) + "]资料";
            // Only the ID list is passed; this manager call takes no webId.
            model = BLL.AppVisitAnalyticsListManager.DeleteList(idList);
            if (model.success)
            {
                // These log calls pass only the text, with no payload argument; the ID list
                // appears only inside infoName.
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.AppVisitAnalyticsListLogType.AppVisitAnalyticsListList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName);
                model.content = "";
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.AppVisitAnalyticsListLogType.AppVisitAnalyticsListList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage);
            }
            return model.SetCurrentPostLang();
        }
        #endregion

        #endregion

        #region 获取蓝牙命令管理列表
        #region 获取蓝牙命令管理列表 

        /// <summary>
        /// 获取蓝牙命令管理列表
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothCommandList", false)]
        [Description("获取蓝牙命令管理列表")] 
        public ResultModel BluetoothCommandList(long webId, [System.Web.Http.FromBody]GetBluetoothCommandListModel model )
        {
            // Paging follows the same defaults and clamp as the other list endpoints.
            var result = new ResultModel("BluetoothCommandList", 0, false);
            int page = PostHelper.GetInt("page", 1);
            int pageSize = PostHelper.GetInt("rp", 23);
            if (page < 1) page = 1;
            if (pageSize < 1 || pageSize > 2000) pageSize = 20;
            long pageCount = 0;

            var condition = MyExtensions.True<BluetoothCommand>();

            // Title and name use substring matching; type and isDisplayName match exactly.
            if (!string.IsNullOrWhiteSpace(model.Title))
                condition = condition.And(li => li.Title.Contains(model.Title));

            if (!string.IsNullOrWhiteSpace(model.name))
                condition = condition.And(li => li.name.Contains(model.name));

            if (model.type != null)
                condition = condition.And(li => li.type == model.type);

            // isDisplayName is a nullable bool: null skips the filter, and false selects records
            // whose flag is false.
            if (model.isDisplayName != null)
                condition = condition.And(li => li.isDisplayName == model.isDisplayName);

            // Inclusive AddTime range, with either bound optional.
            if (model.MinTime != null)
                condition = condition.And(li => li.AddTime >= model.MinTime);

            if (model.MaxTime != null)
                condition = condition.And(li => li.AddTime <= model.MaxTime);

            // The sort keys are SortTime and then ID, both flagged true. This is the order that
            // BluetoothCommandMove and BluetoothCommandResetOrder act on.
            var list = BLL.BluetoothCommandManager.GetAllList(pageSize, page, out pageCount, new Dictionary<System.Linq.Expressions.Expression<Func<BluetoothCommand, dynamic>>, bool>() { { m => m.SortTime, true }, { m => m.ID, true } }, condition);

            result.Set(true, 0, "获取数据成功！", SystemUIHelper.ToResultJson(BLL.BluetoothCommandManager.GetGrid(), page, pageCount, list));
            return result.SetCurrentPostLang();
        }
        #endregion
        #endregion

        #region 编辑蓝牙命令管理
        #region  编辑蓝牙命令管理信息

        /// <summary>
        /// 编辑蓝牙命令管理
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothCommandEdit", false)]
        [Description("编辑蓝牙命令管理")] 
        public ResultModel BluetoothCommandEdit(long webId)
        {
            // Replaced by the result of Update.
            ResultModel model = new ResultModel("BluetoothCommandEditAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            BluetoothCommand item = new BluetoothCommand();
            // ID from "id", 0 when missing, read before the form values are copied.
            item.ID = PostHelper.GetLong("id", 0);
            // type has to be known before the form validator is fetched, because GetFormValidator
            // takes it; the code uses Command when "type" is not posted.
            item.type = PostHelper.GetEnum<Lanravia.Enum.BlueCommandType>("type", Lanravia.Enum.BlueCommandType.Command);
            string infoName = "修改蓝牙命令管理[ID:" + item.ID + "]";
            // The validator depends on webId and type, so the set of fields copied from the form
            // can differ between command types.
            UI.GetPostValue(item, BLL.BluetoothCommandManager.GetFormValidator(webId, item.type, "1").formValidatorArray);//从页面获取值
            // Update also receives webId and type, the same values that chose the validator above.
            model = BLL.BluetoothCommandManager.Update(item, webId, item.type);
            if (model.success)
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName, item);
                model.content = "location";
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage, item);
            }
            return model.SetCurrentPostLang();
        }

        #endregion
        #endregion

        #region  添加蓝牙命令管理
        #region 添加蓝牙命令管理信息

        /// <summary>
        /// 添加蓝牙命令管理
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothCommandAdd", false)]
        [Description("添加蓝牙命令管理")] 
        public ResultModel BluetoothCommandAdd(long webId)
        {
            // Replaced by the result of Insert.
            ResultModel model = new ResultModel("BluetoothCommandAddAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            BluetoothCommand item = new BluetoothCommand();

            // Same as in edit: type is read first because the validator and Insert both depend on
            // it, with Command used when it is absent.
            item.type = PostHelper.GetEnum<Lanravia.Enum.BlueCommandType>("type", Lanravia.Enum.BlueCommandType.Command);
            // The form is copied before infoName is built, because infoName reads item.Title.
            UI.GetPostValue(item, BLL.BluetoothCommandManager.GetFormValidator(webId, item.type, "1").formValidatorArray);//从页面获取值
            string infoName = "添加蓝牙命令管理[" + item.Title + "]";
            model = BLL.BluetoothCommandManager.Insert(item, webId, item.type);
            if (model.success)
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName, item);
                // Success content is "?lid=" followed by the enum name of type; with the default
                // type this gives "?lid=Command".
                model.content = "?lid=" + item.type.ToString();
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage, item);
            }
            return model.SetCurrentPostLang();
        }

        #endregion
        #endregion

        #region  删除蓝牙命令管理
        #region 删除蓝牙命令管理信息

        /// <summary>
        /// 删除蓝牙命令管理
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothCommandDelete", false)]
        [Description("删除蓝牙命令管理")] 
        public ResultModel BluetoothCommandDelete(long webId)
        {
            ResultModel model = new ResultModel("BluetoothCommandDeleteAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            // Comma-separated IDs; an empty or missing list returns code 10000 without calling the
            // manager or logging.
            var idList = PostHelper.GetLongList("id", ',');
            if (idList == null || idList.Count == 0)
            {
                model.Set(false, 10000, "请选择要操作的信息", null);
                return model.SetCurrentPostLang();
            }
            string infoName = "删除蓝牙命令管理[ID:" + JsonHelper.ToJsonString(idList) + "]资料";
            // DeleteList receives only the ID list; it takes no webId or type.
            model = BLL.BluetoothCommandManager.DeleteList(idList);
            if (model.success)
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName, idList);
                model.content = "";
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage, idList);
            }
            return model.SetCurrentPostLang();
        }
        #endregion



        #endregion

        #region 重置蓝牙命令排序
        #region 重置蓝牙命令排序信息

        /// <summary>
        /// 重置蓝牙命令排序
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothCommandAdd", false)]
        [Description("重置蓝牙命令排序")] 
        public ResultModel BluetoothCommandResetOrder(long webId)
        {
            // Access to this endpoint is checked with the "BluetoothCommandAdd" key from its
            // attribute; there is no separate reset key.
            ResultModel model = new ResultModel("BluetoothCommandResetOrderAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            // The IDs to reorder come from the same comma-separated "id" field, with the same
            // empty-list guard returning code 10000.
            var idList = PostHelper.GetLongList("id", ',');
            if (idList == null || idList.Count == 0)
            {
                model.Set(false, 10000, "请选择要操作的信息", null);
                return model.SetCurrentPostLang();
            }
            string infoName = "重置蓝牙命令排序[ID:" + JsonHelper.ToJsonString(idList) + "]资料";
            // ResetOrder receives the parsed ID list; its result decides the log branch and is
            // what the client receives.
            model = BLL.BluetoothCommandManager.ResetOrder(idList);
            if (model.success)
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName, idList);
                model.content = "";
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage, idList);
            }
            return model.SetCurrentPostLang();
        }
        #endregion



        #endregion

        #region 编辑蓝牙命令排序

        /// <summary>
        /// 编辑蓝牙命令排序
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothCommandEdit", false)]
        [Description("编辑蓝牙命令排序")] 
        public ResultModel BluetoothCommandMove(long webId, [System.Web.Http.FromBody]GetBluetoothCommandListModel model )
        {
            // The starting value is replaced by the result of MoveOrderBy and is used only through
            // its action name if that call throws.
            var result = new ResultModel("BluetoothCommandEditAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            // id defaults to 0. move is read as a bool and is true when not posted.
            long id = PostHelper.GetLong("id", 0);
            var move = PostHelper.GetBool("move", true);
            string infoName = "修改蓝牙命令排序[ID:" + id + "]";

            // Rebuilds the same predicate as BluetoothCommandList from the same body fields, then
            // passes it to MoveOrderBy with the id and direction. If a filter is added to the list
            // endpoint, it has to be added here as well to stay in step.
            var condition = MyExtensions.True<BluetoothCommand>();

            // Substring matching for Title and name; exact matching for type and isDisplayName;
            // inclusive bounds for the time range.
            if (!string.IsNullOrWhiteSpace(model.Title))
                condition = condition.And(li => li.Title.Contains(model.Title));

            if (!string.IsNullOrWhiteSpace(model.name))
                condition = condition.And(li => li.name.Contains(model.name));

            if (model.type != null)
                condition = condition.And(li => li.type == model.type);

            if (model.isDisplayName != null)
                condition = condition.And(li => li.isDisplayName == model.isDisplayName);

            if (model.MinTime != null)
                condition = condition.And(li => li.AddTime >= model.MinTime);

            if (model.MaxTime != null)
                condition = condition.And(li => li.AddTime <= model.MaxTime);

            // The move is carried out entirely by the manager; this method only supplies id, move
            // and the filter.
            result = BLL.BluetoothCommandManager.MoveOrderBy(id, move, condition);
            if (result.success)
            {
                // The log payload is the query model, not the moved record.
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName, model);
                // On success content is set to null, not to an empty string as in the delete
                // endpoints.
                result.content = null;
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + result.showMessage, model);
            }
            return result.SetCurrentPostLang();
        }
        #endregion

        #region 编辑蓝牙命令显示名称

        /// <summary>
        /// 编辑蓝牙命令显示名称
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothCommandEdit", false)]
        [Description("编辑蓝牙命令显示名称")] 
        public ResultModel BluetoothCommandIsDisplayName(long webId, [System.Web.Http.FromBody]GetBluetoothCommandListModel model)
        {
            // Replaced by the result of IsDisplayName.
            ResultModel result = new ResultModel("BluetoothCommandEditAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            // id is 0 when not posted and is passed to the manager as is.
            long id = PostHelper.GetLong("id", 0);//id
            string infoName = "修改蓝牙命令显示名称[ID:" + id + "]";
            // The new flag comes from the posted "status" field and defaults to false, so a
            // request without it sets the flag to false.
            result = BLL.BluetoothCommandManager.IsDisplayName(id, PostHelper.GetBool("status", false));
            if (result.success)
            {
                // The body model plays no part in the change and only appears as the log payload.
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName, model);
                result.content = null;
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + result.showMessage, model);
            }
            return result.SetCurrentPostLang();
        }

        #endregion

        #region 复制蓝牙指令
        #region 复制蓝牙指令信息

        /// <summary>
        /// 复制蓝牙指令
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothCommandCopy", false)]
        [Description("复制蓝牙指令")] 
        public ResultModel BluetoothCommandCopy(long webId)
        {
            // Replaced by the result of CopyList unless the ID list is empty.
            ResultModel model = new ResultModel("BluetoothCommandCopyAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            // Comma-separated IDs with the usual guard: an empty list fails with code 10000 and
            // writes no log.
            var idList = PostHelper.GetLongList("id", ',');
            if (idList == null || idList.Count == 0)
            {
                model.Set(false, 10000, "请选择要操作的信息", null);
                return model.SetCurrentPostLang();
            }
            string infoName = "复制蓝牙指令[ID:" + JsonHelper.ToJsonString(idList) + "]资料";
            // Copies every listed command; the new records and their values are decided by the
            // manager.
            model = BLL.BluetoothCommandManager.CopyList(idList);
            if (model.success)
            {
                // Logged with text only; no payload object is attached.
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName);
                model.content = "";
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandLogType.BluetoothCommandList, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage);
            }
            return model.SetCurrentPostLang();
        }
        #endregion

        #endregion

        #region 获取蓝牙指令参数置列表
        #region 获取蓝牙指令参数置列表 

        /// <summary>
        /// 获取蓝牙指令参数置列表
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothCommandConfigList", false)]
        [Description("获取蓝牙指令参数置列表")] 
        public ResultModel BluetoothCommandConfigList(long webId, [System.Web.Http.FromBody]GetBluetoothCommandConfigModel model )
        {
            // Same paging defaults and clamping as the other lists.
            var result = new ResultModel("BluetoothCommandConfigList", 0, false);
            int page = PostHelper.GetInt("page", 1);
            int pageSize = PostHelper.GetInt("rp", 23);
            if (page < 1) page = 1;
            if (pageSize < 1 || pageSize > 2000) pageSize = 20;
            long pageCount = 0;

            // Only three filters exist for configs and there is no time range. BlueCommandType
            // matches exactly, while Title and Name match by substring.
            var condition = MyExtensions.True<BluetoothCommandConfig>();
            if (model.BlueCommandType != null)
                condition = condition.And(li => li.BlueCommandType == model.BlueCommandType);

            if (!string.IsNullOrWhiteSpace(model.Title))
                condition = condition.And(li => li.Title.Contains(model.Title));

            if (!string.IsNullOrWhiteSpace(model.Name))
                condition = condition.And(li => li.Name.Contains(model.Name));
            // Sorted by BlueCommandType and then Pid, both flagged false, unlike the true flags
            // used by the other lists.
            var list = BLL.BluetoothCommandConfigManager.GetAllList(pageSize, page, out pageCount, new Dictionary<System.Linq.Expressions.Expression<Func<BluetoothCommandConfig, dynamic>>, bool>() { { m => m.BlueCommandType, false }, { m => m.Pid, false } }, condition);

            // The grid definition for configs is built per webId, while the other managers'
            // GetGrid takes no argument.
            result.Set(true, 0, "获取数据成功！", SystemUIHelper.ToResultJson(BLL.BluetoothCommandConfigManager.GetGrid(webId), page, pageCount, list));
            return result.SetCurrentPostLang();
        }
        #endregion
        #endregion

        #region  编辑蓝牙指令参数置信息
        #region  编辑蓝牙指令参数置信息信息

        /// <summary>
        /// 编辑蓝牙指令参数置信息
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothCommandConfigEdit", false)]
        [Description("编辑蓝牙指令参数置信息")] 
        public ResultModel BluetoothCommandConfigEdit(long webId)
        {
            // Replaced by the result of Update.
            ResultModel model = new ResultModel("BluetoothCommandConfigEditAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            BluetoothCommandConfig item = new BluetoothCommandConfig();
            // ID from "id", 0 when absent, set before the form is copied and captured in infoName.
            item.ID = PostHelper.GetLong("id", 0);
            string infoName = "修改蓝牙指令参数置信息[ID:" + item.ID + "]";
            // Validator set "1" is fetched per webId, and the same webId is passed on to Update.
            UI.GetPostValue(item, BLL.BluetoothCommandConfigManager.GetFormValidator(webId, "1").formValidatorArray);//从页面获取值
            model = BLL.BluetoothCommandConfigManager.Update(item, webId);
            if (model.success)
            {
                // Config logs carry text only, without the item as payload.
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandConfigLogType.BluetoothCommandConfig, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName);
                model.content = "location";
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandConfigLogType.BluetoothCommandConfig, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage);
            }
            return model.SetCurrentPostLang();
        }

        #endregion
        #endregion

        #region  添加蓝牙指令参数置信息
        #region 添加蓝牙指令参数置信息信息

        /// <summary>
        /// 添加蓝牙指令参数置信息
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothCommandConfigAdd", false)]
        [Description("添加蓝牙指令参数置信息")] 
        public ResultModel BluetoothCommandConfigAdd(long webId)
        {
            // Replaced by the result of Insert.
            ResultModel model = new ResultModel("BluetoothCommandConfigAddAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            BluetoothCommandConfig item = new BluetoothCommandConfig();
            // The form is copied first so that infoName below can read item.Name.
            UI.GetPostValue(item, BLL.BluetoothCommandConfigManager.GetFormValidator(webId, "1").formValidatorArray);//从页面获取值
            string infoName = "添加蓝牙指令参数置信息[" + item.Name + "]";
            // Insert receives webId, matching the webId used to pick the validator.
            model = BLL.BluetoothCommandConfigManager.Insert(item, webId);
            if (model.success)
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandConfigLogType.BluetoothCommandConfig, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName);
                // Unlike the other add endpoints, success content here is "location".
                model.content = "location";
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandConfigLogType.BluetoothCommandConfig, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage);
            }
            return model.SetCurrentPostLang();
        }

        #endregion
        #endregion

        #region  删除蓝牙指令参数置信息
        #region 删除蓝牙指令参数置信息信息

        /// <summary>
        /// 删除蓝牙指令参数置信息
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothCommandConfigDelete", false)]
        [Description("删除蓝牙指令参数置信息")] 
        public ResultModel BluetoothCommandConfigDelete(long webId)
        {
            ResultModel model = new ResultModel("BluetoothCommandConfigDeleteAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            // Comma-separated IDs; an empty list returns code 10000 before anything is deleted or
            // logged.
            var idList = PostHelper.GetLongList("id", ',');
            if (idList == null || idList.Count == 0)
            {
                model.Set(false, 10000, "请选择要操作的信息", null);
                return model.SetCurrentPostLang();
            }
            string infoName = "删除蓝牙指令参数置参数信息[ID:" + JsonHelper.ToJsonString(idList) + "]资料";
            // This delete also passes webId to the manager, unlike the command and visit deletes.
            model = BLL.BluetoothCommandConfigManager.DeleteList(idList, webId);
            if (model.success)
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandConfigLogType.BluetoothCommandConfig, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName);
                model.content = "";
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandConfigLogType.BluetoothCommandConfig, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage);
            }
            return model.SetCurrentPostLang();
        }
        #endregion
        #endregion

        #region 复制蓝牙指令参数
        #region 复制蓝牙指令参数信息

        /// <summary>
        /// 复制蓝牙指令参数
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothCommandConfigCopy", false)]
        [Description("复制蓝牙指令参数")] 
        public ResultModel BluetoothCommandConfigCopy(long webId)
        {
            ResultModel model = new ResultModel("BluetoothCommandConfigCopyAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            // Same ID parsing and empty-list guard as the delete endpoints.
            var idList = PostHelper.GetLongList("id", ',');
            if (idList == null || idList.Count == 0)
            {
                model.Set(false, 10000, "请选择要操作的信息", null);
                return model.SetCurrentPostLang();
            }
            string infoName = "复制蓝牙指令参数[ID:" + JsonHelper.ToJsonString(idList) + "]资料";
            // CopyList takes only the IDs, with no webId.
            model = BLL.BluetoothCommandConfigManager.CopyList(idList);
            if (model.success)
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandConfigLogType.BluetoothCommandConfig, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName);
                model.content = "";
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothCommandConfigLogType.BluetoothCommandConfig, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage);
            }
            return model.SetCurrentPostLang();
        }
        #endregion



        #endregion

        #region 编辑蓝牙App配置
        #region  编辑蓝牙App配置

        /// <summary>
        /// 编辑蓝牙App配置
        /// </summary>
        [System.Web.Http.HttpPost, Models.ApiAdminValidate("BluetoothConfig", false)]
        [Description("编辑蓝牙App配置")] 
        public ResultModel BluetoothConfig(long webId)
        {
            // Replaced by the result of Update.
            ResultModel model = new ResultModel("BluetoothConfigAPI", 0, false);
            var Identity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            // No ID or type is read; the single configuration is edited as a whole.
            string infoName = "修改蓝牙App配置";
            // A fresh BluetoothConfig is filled entirely from the posted form, so the entity
            // passed to Update holds only the values the form sent for validator set "1".
            var item = new BluetoothConfig();

            UI.GetPostValue(item, BluetoothConfigManager.GetFormValidator("1").formValidatorArray);//从页面获取值
            // Update receives the whole posted entity; the success content "location" and the log
            // entry follow its result.
            model = BluetoothConfigManager.Update(item);
            if (model.success)
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothConfigLogType.BluetoothConfig, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, "成功" + infoName);
                model.content = "location";
            }
            else
            {
                BLL.PermissionsLogManager.Insert(Lanravia.PermissionsLogType.BluetoothConfigLogType.BluetoothConfig, Identity.UserModel.ID, Identity.UserModel.UserName, Identity.UserModel.Name, infoName + "失败:" + model.showMessage);
            }
            return model.SetCurrentPostLang();
        }

        #endregion
        #endregion

        #region 查询模型

        /// <summary>
        /// 应用版本管理列表查询条件
        /// </summary>
        public class GetAppVersionInfoListModel
        {
            /// <summary>
            /// Channel and Title are substring filters and are ignored when null or whitespace.
            /// </summary>
            public string Channel { get; set; }
            public string Title { get; set; }
            /// <summary>
            /// Nullable enums: null means no filter on OS or package type.
            /// </summary>
            public Lanravia.Enum.AppOsType? AppOs { get; set; }
            public Lanravia.Enum.AppPackageType? AppPackageType { get; set; }
            /// <summary>
            /// Inclusive bounds on AddTime; either one can be given without the other.
            /// </summary>
            public DateTime? MinTime { get; set; }
            public DateTime? MaxTime { get; set; }
        }

        /// <summary>
        /// App访问列表查询条件
        /// </summary>
        public class GetAppVisitAnalyticsListListModel
        {
            /// <summary>
            /// ClientId, ClientIP and PageUrl are exact-match filters, ignored when blank.
            /// </summary>
            public string ClientId { get; set; }
            public string ClientIP { get; set; }
            public string PageUrl { get; set; }
            public Lanravia.Enum.AppOsType? AppOsType { get; set; }
            /// <summary>
            /// VersionCode and HttpCode are nullable so that "no filter" can be told apart from a
            /// real value such as 0.
            /// </summary>
            public int? VersionCode { get; set; }
            public int? HttpCode { get; set; }
            /// <summary>
            /// Province and City are exact-match filters.
            /// </summary>
            public string Province { get; set; }
            public string City { get; set; }
            /// <summary>
            /// Inclusive AddTime bounds, both optional.
            /// </summary>
            public DateTime? MinTime { get; set; }
            public DateTime? MaxTime { get; set; }
        }

        /// <summary>
        /// 蓝牙命令管理列表查询条件
        /// </summary>
        public class GetBluetoothCommandListModel
        {
            /// <summary>
            /// Title and name are substring filters; this model is also bound by
            /// BluetoothCommandMove and BluetoothCommandIsDisplayName.
            /// </summary>
            public string Title { get; set; }
            public string name { get; set; }
            /// <summary>
            /// Nullable so that an absent type or display flag leaves that filter out.
            /// </summary>
            public Lanravia.Enum.BlueCommandType? type { get; set; }
            public bool? isDisplayName { get; set; }
            /// <summary>
            /// Inclusive AddTime bounds, both optional.
            /// </summary>
            public DateTime? MinTime { get; set; }
            public DateTime? MaxTime { get; set; }
        }

        /// <summary>
        /// 蓝牙指令参数置列表查询条件
        /// </summary>
        public class GetBluetoothCommandConfigModel
        {
            /// <summary>
            /// Exact-match command type filter; null lists configs of every type.
            /// </summary>
            public Lanravia.Enum.BlueCommandType? BlueCommandType { get; set; }
            /// <summary>
            /// Title and Name are substring filters for the config list.
            /// </summary>
            public string Title { get; set; }
            public string Name { get; set; }
        }

        #endregion

    }
}
