/*
 * Manages records that each describe one field of the form used for a given Bluetooth command
 * type, and turns those records into a form validator for that type. GetGrid and the static
 * GetFormValidator(webId, groupName) drive the admin list and edit screens. Insert and Update run
 * that static validator first and then check business rules, ending with a unique
 * (BlueCommandType, Name) pair. Every write that succeeds calls RemoveCache, whose Command + "_"
 * prefix is shared by every cache key built here. The dynamic GetFormValidator reads the displayed
 * records of one type through GetCacheList and emits one form item per record, ordered by Pid.
 */
namespace Lanravia.BLL
{
    using Lanravia;
    using Lanravia.DAL;
    using Lanravia.Enum;
    using Lanravia.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Web;

    /// <summary>
    /// All members are static, so the only state shared between calls is what CacheHelper holds
    /// under keys built from Command.
    /// </summary>
    public class BluetoothCommandConfigManager
    {
        /// <summary>
        /// One string feeds the grid name, the permission menu names (for example
        /// "BluetoothCommandConfigEdit"), the action URLs and every cache key prefix, so changing
        /// it affects all of them together.
        /// </summary>
        public static string Command
        {
            get
            {
                return "BluetoothCommandConfig";
            }
        }

        #region 列表
        /// <summary>
        /// Builds the columns first, then adds action buttons only for permissions the current
        /// admin holds, then adds the search fields. The cell lambdas read the two lookup
        /// dictionaries captured here.
        /// </summary>
        public static UIContextBase.FlexiGrid GetGrid(long webId)
        {
            // Keys and values are both the enum name, so a row's command type is shown as its own
            // name when listed and as "--" otherwise.
            Dictionary<string, string> channelTypeList = BluetoothCommandConfigManager.GetBlueCommandTypeDictionary();

            // The control column looks up the ToString of the stored control in this list and
            // shows an empty cell when no entry matches.
            Dictionary<string, string> dlist = UI.GetDoNetControlList();
            UIContextBase.FlexiGrid grid = UIContextBase.SimpleGrid("BluetoothSpeaker_ApiManager", Command + "List").SetUsePager(true)
               .AddGridColumn(new GridColumn("ID", "ID", GridServiceFun.Creat<BluetoothCommandConfig>(m => m.ID), false, "left", 50, false, false, ""))
               .AddGridColumn(new GridColumn("命令类型", "BlueCommandType", GridServiceFun.Creat<BluetoothCommandConfig>(m => channelTypeList.GetStringValue(m.BlueCommandType.ToString(), "--")), false, "left", 100, false, false, ""))
               .AddGridColumn(new GridColumn("标题", "Title", GridServiceFun.Creat<BluetoothCommandConfig>(m => m.Title), false, "left", 100, false, false, ""))
               .AddGridColumn(new GridColumn("名称", "Name", GridServiceFun.Creat<BluetoothCommandConfig>(m => m.Name), false, "left", 100, false, false, ""))
               .AddGridColumn(new GridColumn("必填", "IsRequired", GridServiceFun.Creat<BluetoothCommandConfig>(m => m.IsRequired ? "必填" : ""), false, "left", 50, false, false, ""))
               .AddGridColumn(new GridColumn("排序", "Pid", GridServiceFun.Creat<BluetoothCommandConfig>(m => m.Pid), false, "left", 60, false, false, ""))
               .AddGridColumn(new GridColumn("显示", "IsDisplay", GridServiceFun.Creat<BluetoothCommandConfig>(m => m.IsDisplay ? "显示" : "隐藏"), false, "left", 60, false, false, ""))
               .AddGridColumn(new GridColumn("控件", "DoNetControl", GridServiceFun.Creat<BluetoothCommandConfig>(m => dlist.GetStringValue(m.DoNetControl.ToString(), "")), false, "left", 100, false, false, ""));


            // Without a principal that carries a user model, no buttons are added, and the grid
            // keeps only its columns and search fields.
            AuthorizeIdentity<PermissionsAdmin> authorizeIdentity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            if (authorizeIdentity != null&&authorizeIdentity.UserModel!=null)
            {
                // Each button is gated on its own menu permission, Command plus the action name,
                // so an admin can hold Edit without Delete. The edit button receives the row ID
                // alongside the URL template that contains {id}.
                if (AdminHelper.CheckMenus(authorizeIdentity.UserModel, Command + "Edit").success)
                {
                    grid.AddGridColumnButton(new GridColumnButton("BluetoothSpeaker_Manager", GridColumnButtonType.gridColumnButton, "修改", "Edit_ID", GridServiceFun.Creat<BluetoothCommandConfig>(m => m.ID), "edit", Command + "Edit?id={id}", "", false, "center", 60, false, false));
                }

                if (AdminHelper.CheckMenus(authorizeIdentity.UserModel, Command + "Add").success)
                {
                    grid.AddGridButton(new GridButton("BluetoothSpeaker_Manager", GridButtonType.gridButton, "Add", "添加", Command + "Add", "add", " "));
                }

                if (AdminHelper.CheckMenus(authorizeIdentity.UserModel, Command + "Copy").success)
                {
                    grid.AddGridButton(new GridButton("BluetoothSpeaker_ApiManager", GridButtonType.gridCheckButton, "Post", "复制", Command + "Copy", "post", " "));
                }

                if (AdminHelper.CheckMenus(authorizeIdentity.UserModel, Command + "Delete").success)
                {
                    grid.AddGridButton(new GridButton("BluetoothSpeaker_ApiManager", GridButtonType.gridCheckButton, "Delete", "删除", Command + "Delete", "delete", " "));
                }
            }
            // The command type search reuses channelTypeList as its options, so it offers the same
            // names the column shows.
            grid.AddGridSearch(new GridSearch(DoNetControl.select, false, "BlueCommandType", "所属命令类型", "", 0, channelTypeList, ""))
                .AddGridSearch(new GridSearch(DoNetControl.text, true, "Title", "参数标题", "", 0, "", ""))
                .AddGridSearch(new GridSearch(DoNetControl.text, true, "Name", "参数名", "", 0, "", ""));
            return grid;
        }

        #endregion

        #region 获取数据


        /// <summary>
        /// 获取命令类型
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetBlueCommandTypeDictionary()
        {
            // ToDictionary throws if two entries produce the same name, because each name is used
            // as its own key.
            Dictionary<string, string> channelTypeList = EnumExtensions.GetValueEnumList(BlueCommandType.ChildCommand).ToDictionary(x => x.Value.ToString(), x => x.Value.ToString());

            return channelTypeList;
        }

        /// <summary>
        /// 获取内容表单校验
        /// </summary>
        /// <returns></returns>
        public static UIContextBase.FormValidator GetFormValidator(long webId, string groupName)
        {

            // Describes the config record itself, not a command, and is used by Insert and Update
            // both to validate input and to list the fields that Update copies. Title must be 1 to
            // 100 characters, so a 101-character title fails. Pid must be an integer string from 0
            // up to long.MaxValue. Items whose LengthRange minimum is "0" may be left empty. Name
            // is chosen from BluetoothCommandManager.GetColumnList rather than typed.
            UIContextBase.FormValidator formValidator = UIContextBase.SimpleFormValidator("基本信息", "BluetoothCommandConfigGetFormValidator")
                .SetGroup(groupName)
                .AddFormValidatorItem(op => op.Creat("命令类型", "BlueCommandType", DoNetControl.select).SetDefaultValue("").SetParam(GetBlueCommandTypeDictionary()).SetOnShow("请选择命令类型", "请选择命令类型", "请选择命令类型").SetInputValidator(new InputValidator(FormValidType.LengthRange, "1", int.MaxValue.ToString(), "请选择命令类型", true, true))) 
                .AddFormValidatorItem(op => op.Creat("标题", "Title", DoNetControl.text).SetDefaultValue("").SetOnShow("请输入标题", "请输入标题", "标题不能留空").SetInputValidator(new InputValidator(FormValidType.LengthRange, "1", "100", "标题请输入1-100字符", true, true))) 
                .AddFormValidatorItem(op => op.Creat("字段名", "Name", DoNetControl.select).SetDefaultValue("").SetOnShow("请选择字段名", "请选择字段名", "请选择字段名").SetParam(BluetoothCommandManager.GetColumnList()).SetInputValidator(new InputValidator(FormValidType.LengthRange, "1", int.MaxValue.ToString(), "请选择字段名", true, true))) 
                .AddFormValidatorItem(op => op.Creat("控件", "DoNetControl", DoNetControl.select).SetDefaultValue("").SetParam(UI.GetDoNetControlList()).SetOnShow("请选择控件", "请选择控件", "请选择控件").SetInputValidator(new InputValidator(FormValidType.LengthRange, "1", int.MaxValue.ToString(), "请选择控件", true, true))) 
                .AddFormValidatorItem(op => op.Creat("排序", "Pid", DoNetControl.text).SetDefaultValue("").SetOnShow("请输入排序", "请输入排序", "排序不能留空").SetInputValidator(new InputValidator(FormValidType.StringIsInt, "0", long.MaxValue.ToString(), "排序请输入[0-" + long.MaxValue.ToString() + "]之间的数字", true, true))) 
                .AddFormValidatorItem(op => op.Creat("参数", "Param", DoNetControl.text).SetDefaultValue("").SetOnShow("请输入参数", "请输入参数").SetInputValidator(new InputValidator(FormValidType.LengthRange, "0", "200", "参数请输入200字符以内", true, true))) 
                .AddFormValidatorItem(op => op.Creat("默认值", "DefaultValue", DoNetControl.text).SetDefaultValue("").SetOnShow("请输入默认值", "请输入默认值")) 
                .AddFormValidatorItem(op => op.Creat("默认提示", "OnShow", DoNetControl.text).SetDefaultValue("").SetOnShow("请输入默认提示", "请输入默认提示").SetInputValidator(new InputValidator(FormValidType.LengthRange, "0", "500", "默认提示请输入500字符以内", true, true))) 
                .AddFormValidatorItem(op => op.Creat("是否显示", "IsDisplay", DoNetControl.split).SetDefaultValue("").SetOnShow("显示|隐藏", "请选择是否显示")) 
                .AddFormValidatorItem(op => op.Creat("禁止操作", "IsDisabled", DoNetControl.split).SetDefaultValue("").SetOnShow("禁止操作|允许操作", "请选择是否禁止操作")) 
                .AddFormValidatorItem(op => op.Creat("必填项", "IsRequired", DoNetControl.split).SetDefaultValue("").SetOnShow("必填项|可选项", "请选择是否必填项")) 
                .AddFormValidatorItem(op => op.Creat("限制类型", "FormValidType", DoNetControl.select).SetDefaultValue("").SetParam(UI.GetFormValidTypeList()).SetOnShow("请选择限制类型", "请选择限制类型", "请选择限制类型").SetInputValidator(new InputValidator(FormValidType.LengthRange, "1", int.MaxValue.ToString(), "请选择限制类型", true, true))) 
                .AddFormValidatorItem(op => op.Creat("最小值", "MinLength", DoNetControl.text).SetDefaultValue("").SetOnShow("请输入最小值", "请输入最小值").SetInputValidator(new InputValidator(FormValidType.LengthRange, "0", "100", "最小值请选择100字符以内", true, true))) 
                .AddFormValidatorItem(op => op.Creat("最大值", "MaxLength", DoNetControl.text).SetDefaultValue("").SetOnShow("请输入最大值", "请输入最大值").SetInputValidator(new InputValidator(FormValidType.LengthRange, "0", "100", "最大值请选择100字符以内", true, true))) 
                .AddFormValidatorItem(op => op.Creat("校验错误提示", "LengthError", DoNetControl.text).SetDefaultValue("").SetOnShow("请输入校验错误提示", "请输入校验错误提示").SetInputValidator(new InputValidator(FormValidType.LengthRange, "0", "500", "校验错误提示请输入500字符以内", true, true))) 
                .AddFormValidatorItem(op => op.Creat("正则验证", "ValidList", DoNetControl.select).SetDefaultValue("").SetParam(UI.GetValidTypeList()).SetOnShow("请选择正则验证", "请选择正则验证").SetInputValidator(new InputValidator(FormValidType.LengthRange, "0", int.MaxValue.ToString(), "请选择正则验证", true, true))) 
                .AddFormValidatorItem(op => op.Creat("正则错误提示", "ValidError", DoNetControl.text).SetDefaultValue("").SetOnShow("请输入正则错误提示", "请输入正则错误提示").SetInputValidator(new InputValidator(FormValidType.LengthRange, "0", "500", "正则错误提示请输入500字符以内", true, true))) 
                ;


            return formValidator;
        }


        #endregion

        #region CURD管理
        /// <summary>
        /// 移除缓存
        /// </summary>
        public static void RemoveCache()
        {
            // Removes keys by the shared Command + "_" prefix, which covers single records, the
            // per-type lists and the cached dynamic validators at once.
            CacheHelper.RemoveStart(Command + "_");
        }

        /// <summary>
        /// 插入一条数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static ResultModel Insert(BluetoothCommandConfig model, long webId)
        {
            // Each failure returns at once with its own code in the 10000 range, so the code shows
            // which step stopped the insert.
            ResultModel result = new ResultModel(Command, 0, false);
            if (model == null)
            {
                result.Set(false, 10000, "获取信息失败！");
                return result;
            }
            // result is replaced by the object that Check returns, so the later Set calls act on
            // that object.
            result = GetFormValidator(webId, "1").Check(model);
            if (!result.success)
            {
                return result;
            }
            result.Set(Command);
            // Any regex choice other than none requires error text, because the dynamic validator
            // passes ValidError as the regex failure message.
            if (model.ValidList != RegexEnum.none && string.IsNullOrWhiteSpace(model.ValidError))
            {
                result.Set(false, 10002, "请输入正则错误提示!");
                return result;
            }
            // The site record is fetched only to confirm that webId refers to an existing site. No
            // field of it is used afterward.
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (webInfo == null)
            {
                result.Set(false, 10001, "当前目录不存在，请刷新后再试！");
                return result;
            }

            // Rejects a second record with the same command type and field name. The lookup goes
            // to the data layer, not the cache.
            BluetoothCommandConfig bca = GetModelbyName(model.BlueCommandType, model.Name);
            if (bca != null)
            {
                result.Set(false, 10003, "该目录已存在该字段信息!");
                return result;
            }
            // AddTime and AddIp are set on the server after all checks pass. The ID returned by
            // the insert is taken as success only when it is above zero.
            model.AddTime = TimeHelper.Now;
            model.AddIp = IPUrlHelper.GetIP();
            model.ID = BluetoothCommandConfigServices.Insert(model);
            if (model.ID > 0)
            {
                RemoveCache();
                result.Set(true, 10004, "操作成功！", model);
            }
            else
            {
                result.Set(false, 10005, "操作失败！");
            }
            return result;
        }

        /// <summary>
        /// 根据主键值Update
        /// </summary>
        /// <param name="model">数据对象</param>
        /// <returns>改变的行数</returns>
        public static ResultModel Update(BluetoothCommandConfig model, long webId)
        {
            // Follows the same check order as Insert with codes in the 20000 range, then adds a
            // step that loads the stored record.
            ResultModel result = new ResultModel(Command, 0, false);
            if (model == null)
            {
                result.Set(false, 20000, "获取信息失败！");
                return result;
            }
            result = GetFormValidator(webId, "1").Check(model);
            if (!result.success)
            {
                return result;
            }
            result.Set(Command);
            if (model.ValidList != RegexEnum.none && string.IsNullOrWhiteSpace(model.ValidError))
            {
                result.Set(false, 20001, "请输入正则错误提示!");
                return result;
            }
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (webInfo == null)
            {
                result.Set(false, 20002, "当前目录不存在，请刷新后再试！");
                return result;
            }
            BluetoothCommandConfig bca = GetModelbyName(model.BlueCommandType, model.Name);
            // A name match on the same ID is allowed, so saving a record without renaming it does
            // not count as a duplicate.
            if (bca != null && bca.ID != model.ID)
            {
                result.Set(false, 20003, "该目录已存在该字段信息!");
                return result;
            }
            // The stored record is reloaded and becomes the object that is written, so values not
            // copied from the input keep their stored contents.
            bca = GetModelbyId(model.ID); 
            if (bca == null)
            {
                result.Set(false, 20004, "未找到该信息！");
                return result;
            }
            // The copy from model onto bca is driven by the static form's item array, and it is
            // bca, not model, that is saved and returned in the result.
            UI.SetChangeValue(bca, model, GetFormValidator(webId, "1").GetFormValidatorItemArray(), null, true);
            if (BluetoothCommandConfigServices.Update(bca))
            {
                RemoveCache();
                result.Set(true, 20005, "操作成功！", bca);
            }
            else
            {
                result.Set(false, 20006, "操作失败！");
            }
            return result;
        }

        /// <summary>
        /// 根据主键Id获取数据
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static BluetoothCommandConfig GetModelbyId(long ID)
        {
            return BluetoothCommandConfigServices.GetModelbyId(ID);
        }

        /// <summary>
        /// Takes at most one row, ordered by ascending ID. If duplicates already exist, the one
        /// with the lowest ID is returned. No match returns null.
        /// </summary>
        public static BluetoothCommandConfig GetModelbyName(BlueCommandType blueCommandType, string name)
        {
            var list = GetAllList(1, li => li.BlueCommandType == blueCommandType && li.Name == name, m => m.ID);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        public static BluetoothCommandConfig GetModelbyCacheId(long id)
        {
            // The key for ID 42 is "BluetoothCommandConfig_42". A null lookup is not stored, so a
            // missing ID reaches the data layer on every call.
            BluetoothCommandConfig model = (BluetoothCommandConfig)CacheHelper.Get(Command + "_" + id.ToString());
            if (model == null)
            {
                model = GetModelbyId(id);
                if (model != null)
                {
                    CacheHelper.Set(Command + "_" + id.ToString(), model);
                }
            }
            return model;
        }

        /// <summary>
        /// 根据主键Id删除数据
        /// </summary>
        /// <returns></returns> 
        public static ResultModel DeletebyId(long id, long webId)
        {
            // The existence check comes before the delete so that a missing row gets code 3000
            // instead of a failed delete.
            ResultModel result = new ResultModel(Command, 0, false);
            BluetoothCommandConfig model = GetModelbyId(id);
            if (model == null)
            {
                result.Set(false, 3000, "该条信息不存在！");
            }
            else
            {
                if (BluetoothCommandConfigServices.DeletebyId(id))
                {
                    RemoveCache();
                    result.Set(true, 3002, "操作成功！成功删除了1条数据！");
                }
                else
                {
                    result.Set(false, 3003, "操作失败！");
                }
            }
            return result;
        }

        /// <summary>
        /// 批量删除id
        /// </summary>
        /// <param name="idlist"></param>
        /// <returns></returns>
        public static ResultModel DeleteList(IList<long> idlist, long webId)
        {
            ResultModel result = new ResultModel(Command, 0, false);
            if (idlist == null || idlist.Count == 0)
            {
                result.Set(false, 4000, "请选择要删除的信息！");
                return result;
            }
            // Reloads the selected rows and deletes only the IDs found. For example, [3, 7, 99]
            // with no row 99 deletes [3, 7]. If none are found, the call fails with 4000.
            var list = GetAllList(0, li => idlist.Contains(li.ID));
            if (list == null || list.Count == 0)
            {
                result.Set(false, 4000, "请选择要删除的信息！");
                return result;
            }
            List<long> Ids = new List<long>();
            foreach (var item in list)
            {
                Ids.Add(item.ID);
            }
            // The success message gives no count, because the number deleted can be lower than the
            // number selected.
            if (BluetoothCommandConfigServices.DeleteList(Ids))
            {
                RemoveCache();
                result.Set(true, 3004, "操作成功！");
            }
            else
            {
                result.Set(false, 3005, "操作失败！");
            }
            return result;

        }

        /// <summary>
        /// 批量复制
        /// </summary>
        /// <param name="idlist"></param>
        /// <returns></returns>
        public static ResultModel CopyList(IList<long> idlist)
        {
            ResultModel result = new ResultModel(Command, 0, false);
            if (idlist == null || idlist.Count == 0)
            {
                result.Set(false, 5000, "请选择要复制的信息！");
                return result;
            }
            // Only IDs that still exist are copied. Each row goes through CopyToModel into a new
            // object, and all copies are inserted in one InsertList call.
            var list = GetAllList(0, li => idlist.Contains(li.ID));
            if (list == null || list.Count == 0)
            {
                result.Set(false, 5002, "请选择要复制的信息！");
                return result;
            }
            List<BluetoothCommandConfig> values = new List<BluetoothCommandConfig>();
            foreach (var item in list)
            {
                values.Add(item.CopyToModel(new BluetoothCommandConfig()));
            }
            if (BluetoothCommandConfigServices.InsertList(values))
            {
                RemoveCache();
                result.Set(true, 5003, "操作成功！");
            }
            else
            {
                result.Set(false, 5004, "操作失败！");
            }
            return result;

        }
        #endregion

        #region 数据列表查询

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="linqWhere">查询条件</param> 
        /// <param name="pageSize">每页多少条</param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="doCount">总数</param>
        /// <param name="linqOrder">排序</param> 
        /// <param name="isDesc">是否降序</param>
        /// <returns></returns>
        public static IList<BluetoothCommandConfig> GetAllList(int pageSize, int pageIndex, out long doCount, Expression<Func<BluetoothCommandConfig, object>> linqOrder = null, bool isDesc = false, Expression<Func<BluetoothCommandConfig, bool>> linqWhere = null)
        {
            // Paged query passed straight through to the data layer. doCount receives the count
            // reported by the services call.
            return BluetoothCommandConfigServices.GetAllList(pageSize, pageIndex, out doCount, linqOrder, isDesc, linqWhere);
        }
        /// <summary>
        /// Variant that takes several ordering expressions, each paired with a bool, in place of
        /// one expression and isDesc.
        /// </summary>
        public static IList<BluetoothCommandConfig> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<Expression<Func<BluetoothCommandConfig, object>>, bool> linqOrder, Expression<Func<BluetoothCommandConfig, bool>> linqWhere = null)
        {
            return BluetoothCommandConfigServices.GetAllList(pageSize, pageIndex, out doCount, linqOrder, linqWhere);

        }

        /// <summary>
        /// 查询多条记录
        /// </summary> 
        /// <param name="count">条数 默认所有</param>
        /// <returns></returns>
        public static IList<BluetoothCommandConfig> GetAllList(int count = 0, Expression<Func<BluetoothCommandConfig, bool>> linqWhere = null, Expression<Func<BluetoothCommandConfig, object>> linqOrder = null, bool isDesc = false)
        {
            // Unpaged variant. GetModelbyName passes 1 here, while GetCacheList, DeleteList and
            // CopyList pass 0.
            return BluetoothCommandConfigServices.GetAllList(count, linqWhere, linqOrder, isDesc);
        }

        /// <summary>
        /// Unpaged variant with multi-key ordering, passed straight through.
        /// </summary>
        public static IList<BluetoothCommandConfig> GetAllList(int count, Expression<Func<BluetoothCommandConfig, bool>> linqWhere, Dictionary<Expression<Func<BluetoothCommandConfig, object>>, bool> linqOrder)
        {
            return BluetoothCommandConfigServices.GetAllList(count, linqWhere, linqOrder);
        }

        public static IList<BluetoothCommandConfig> GetCacheList(BlueCommandType blueCommandType)
        {
            // One list is cached per command type, under a key such as
            // "BluetoothCommandConfig_GetCacheList_" plus the type name.
            string queryKey = Command + "_GetCacheList_" + blueCommandType.ToString();
            return CacheHelper.GetOrSet(queryKey, () =>
            {
                #region 查询条件接收
                // The filter starts from an always-true predicate and adds conditions with And, so
                // more conditions can be appended the same way.
                Expression<Func<BluetoothCommandConfig, bool>> linqWhere = MyExtensions.True<BluetoothCommandConfig>();
                // Hidden records are filtered out here, so every record that reaches the dynamic
                // validator has IsDisplay set.
                linqWhere = linqWhere.And(m => m.BlueCommandType == blueCommandType && m.IsDisplay);
                #endregion

                // Returns all matching rows in ascending Pid order, and that order fixes the order
                // of the form items.
                return GetAllList(0, linqWhere, m => m.Pid);
            });
        }

        /// <summary>
        /// 获取数据量 
        /// </summary> 
        /// <returns></returns>
        public static long GetCount(Expression<Func<BluetoothCommandConfig, bool>> linqWhere = null)
        {
            // A null filter is passed through as is to the services call.
            return BluetoothCommandConfigServices.GetCount(linqWhere);
        }
        #endregion

        #region 表单验证
        /// <summary>
        ///  获取BluetoothCommandConfig内容表单校验
        /// </summary>
        /// <param name="blueCommandType">命令类型</param>
        /// <param name="groupName">分组名</param>
        /// <returns></returns>
        public static UIContextBase.FormValidator GetFormValidator(long webId, BlueCommandType blueCommandType, string groupName, string noId = "")
        {
            // realWebId is resolved outside the cached lambda and only used in Param substitution.
            // The key includes webId, noId, groupName and the type, so each combination caches its
            // own validator.
            long realWebId = WebInfoManager.GetRealChannelTypeWebId(webId);
            string queryKey = Command + "_GetCacheGetFormValidator_" + webId + "_" + noId + "_" + groupName + "_" + blueCommandType;
            return CacheHelper.GetOrSet(queryKey, () =>
            {
                // The validator's own name includes webId and the type but not noId or groupName,
                // so cached entries that differ only in those share a name.
                UIContextBase.FormValidator fv = UIContextBase.SimpleFormValidator("基本信息", Command + "_GetFormValidator_" + webId + "_" + blueCommandType)
                .SetGroup(groupName);

                // Reads the per-type cached list. Because RemoveCache clears both caches by the
                // same prefix, editing a record refreshes the list and the validators built from
                // it together.
                IList<BluetoothCommandConfig> list = GetCacheList(blueCommandType);
                if (list != null && list.Count > 0)
                {
                    foreach (var li in list)
                    {
                        fv.AddFormValidatorItem(op =>
                        {
                            // When OnShow is blank, the title plus the Chinese text "是必填项" is
                            // used. For example, a record titled "Volume" shows "Volume是必填项". The
                            // third SetOnShow argument carries this text only for required fields
                            // and is empty otherwise.
                            string onshow = string.IsNullOrWhiteSpace(li.OnShow) ? li.Title + "是必填项" : li.OnShow;
                            // A null Param becomes "", and then placeholders are replaced. With
                            // webId 5, realWebId 2 and noId "a", the text
                            // "w={webId}&r={realWebId}&n={noId}" becomes "w=5&r=2&n=\"a\"", so
                            // noId is wrapped in quotes. Null MinLength and MaxLength become "". A
                            // blank LengthError falls back to the raw OnShow, not to the computed
                            // onshow.
                            op.Creat(li.Title, li.Name, li.DoNetControl).SetDefaultValue(li.DefaultValue).SetParam((li.Param ?? "").Replace("{realWebId}", realWebId.ToString()).Replace("{webId}", webId.ToString()).Replace("{noId}", "\"" + noId + "\"")).SetDisable(li.IsDisabled).SetDisplay(li.IsDisplay).SetOnShow(onshow, onshow, li.IsRequired ? onshow : "")
                            .SetInputValidator(new InputValidator(li.FormValidType, li.MinLength ?? "", li.MaxLength ?? "", string.IsNullOrWhiteSpace(li.LengthError) ? li.OnShow : li.LengthError, true, true));
                            // A regex validator is attached only when a pattern type is chosen. It
                            // uses ValidError, which Insert and Update require in that case.
                            if(li.ValidList != RegexEnum.none){
                                op.SetRegexValidator(new RegexValidator(new RegexEnum[] { li.ValidList }, li.ValidError));
                            }
                        });

                    }
                }
                // The built validator is what GetOrSet stores under queryKey, including when the
                // list is empty and no items were added.
                return fv;

            });

        }
        #endregion
    }
}
