/*
 * Holds the admin-side logic for bluetooth command records. It builds the admin list grid,
 * validates and saves records, reorders them by swapping SortTime values, copies and deletes them,
 * and serves cached read queries. Every write goes through DAL.BluetoothCommandServices and, on
 * success, calls RemoveCache, which drops each cache entry whose key starts with the Command
 * prefix plus an underscore. Each cached read here builds its key from that same prefix, so a
 * successful write makes later reads reload from the store. Insert and Update first run the form
 * validator from BluetoothCommandConfigManager for the given command type, and then pass the saved
 * record to DefaultSubscribeManager.PublishAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanravia.Enum;
using Lanravia.Models;
using System.Linq.Expressions;
using static Lanravia.UIContextBase;
using System.Web;

namespace Lanravia.BLL
{
        /// <summary>
        /// BluetoothCommandManager
        /// </summary>
        public partial class BluetoothCommandManager
        {
            /// <summary>
            /// Shared prefix for the grid action names (List, Edit, Add, Move, Copy, Delete,
            /// ResetOrder) and for every cache key built in this class; RemoveCache depends on each
            /// key starting with this value plus an underscore.
            /// </summary>
            private static string Command = "BluetoothCommand";
            /// <summary>
            /// Columns appear in the order they are added: fixed data columns, then the
            /// permission-gated move buttons, then the audit columns, then the edit button and
            /// toolbar buttons, and finally the search fields.
            /// </summary>
            public static FlexiGrid GetGrid()
            {
                // Maps command type text to a display label; the same map feeds the type column
                // and the type search dropdown.
                var channelTypeList = BluetoothCommandConfigManager.GetBlueCommandTypeDictionary();
                // The type column looks up m.type.ToString() in the map and falls back to the raw
                // enum text, so a type with no configured label still shows its name instead of an
                // empty cell.
                var grid = SimpleGrid(ApiManager.BluetoothSpeaker_ApiManager, Command + "List").SetUsePager(true)
                 
                      .AddGridColumn(new GridColumn("ID", "ID", GridServiceFun.Creat<BluetoothCommand>(m => m.ID), align: "left", width: 50))
                      .AddGridColumn(new GridColumn("命令类型", "type", GridServiceFun.Creat<BluetoothCommand>(m => channelTypeList.Lanravia_GetOrDefault(m.type.ToString(), m.type.ToString())), width: 100))
                      .AddGridColumn(new GridColumn("图片", "image", GridServiceFun.Creat<BluetoothCommand>(m => LinkHelper.GetImage("followtips", m.image, m.selectImage, 56, 16))))

                      .AddGridColumn(new GridColumn("备注", "Title", GridServiceFun.Creat<BluetoothCommand>(m =>   m.Title), align: "left", width: 150))

                      .AddGridColumn(new GridColumn("名称", "name", GridServiceFun.Creat<BluetoothCommand>(m =>   m.name), align: "left", width: 80))

                      .AddGridColumn(new GridColumn("发送指令", "sendCommand", GridServiceFun.Creat<BluetoothCommand>(m =>   m.sendCommand), align: "left", width: 120))

                      .AddGridColumn(new GridColumn("读取指令", "readCommand", GridServiceFun.Creat<BluetoothCommand>(m =>   m.readCommand), align: "left", width: 120))

                      .AddGridColumn(new GridColumn("读值开头", "valueStart", GridServiceFun.Creat<BluetoothCommand>(m =>   m.valueStart), align: "left", width: 80))

                      .AddGridColumn(new GridColumnSwitch(ApiManager.BluetoothSpeaker_ApiManager, "显示名称", "isDisplayName", GridServiceFun.Creat<BluetoothCommand>(m => m.isDisplayName), Command + "isDisplayName", width: 60))
                    
                      .AddGridColumn(new GridColumn("排序", "sortTime", GridServiceFun.Creat<BluetoothCommand>(m => TimeHelper.FormatTime(m.SortTime)), width: 120))
                ;
                // When no admin principal is found, both permission blocks are skipped, leaving
                // only the data columns, audit columns and search fields.
                var user = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
                if (user != null && user.UserModel != null)
                {

                    // Both move buttons need the Edit permission, not a separate move permission.
                    if (AdminHelper.CheckMenus(user.UserModel, Command + "Edit").success)
                    {
                        // Both buttons post to the Move action; the constant row value false here
                        // and true on the next line tells down from up, and in MoveOrderBy true
                        // means move up.
                        grid.AddGridColumnButton(new GridColumnButton(ApiManager.BluetoothSpeaker_ApiManager, GridColumnButtonType.MoveDown, "下移", "moveDown", GridServiceFun.Creat<BluetoothCommand>(m => false), "layui-btn-moveDown", Command + "Move", width: 80, malign: "center"));
                        grid.AddGridColumnButton(new GridColumnButton(ApiManager.BluetoothSpeaker_ApiManager, GridColumnButtonType.MoveDown, "上移", "moveUp", GridServiceFun.Creat<BluetoothCommand>(m => true), "layui-btn-moveUp", Command + "Move", width: 80, malign: "center"));
                    }
                }
                // Audit columns are added after the permission block, so for editors they sit to
                // the right of the move buttons.
                grid
                      .AddGridColumn(new GridColumn("添加时间", "addTime", GridServiceFun.Creat<BluetoothCommand>(m => TimeHelper.FormatTime(m.AddTime)), width: 120))
                      .AddGridColumn(new GridColumn("添加IP", "addIp", GridServiceFun.Creat<BluetoothCommand>(m =>   m.AddIp), width: 100))
                      .AddGridColumn(new GridColumn("更新时间", "lastTime", GridServiceFun.Creat<BluetoothCommand>(m => TimeHelper.FormatTime(m.LastTime)), width: 120))
                      .AddGridColumn(new GridColumn("更新IP", "lastIp", GridServiceFun.Creat<BluetoothCommand>(m =>   m.LastIp), width: 100))
                  ;
                // 工具中
                if (user != null && user.UserModel != null)
                {
                    if (AdminHelper.CheckMenus(user.UserModel, Command + "Edit").success)
                    {
                        // Edit goes through the page manager rather than the API manager and opens
                        // the Edit page with the row's ID put in place of {id}.
                        grid.AddGridColumnButton(new GridColumnButton(ApiManager.BluetoothSpeaker_Manager, GridColumnButtonType.Edit, "修改", "Edit_ID", GridServiceFun.Creat<BluetoothCommand>(m => m.ID), mactionUrl: Command + "Edit?id={id}"));
                    }
                    if (AdminHelper.CheckMenus(user.UserModel, Command + "Add").success)
                    {
                        grid.AddGridButton(new GridButton(ApiManager.BluetoothSpeaker_Manager, GridButtonType.Default, "Add", "添加", Command + "Add", "add")); 
                        // The reset-order button appears only when the cached web config has
                        // isDeBug set, and only for users who also hold the Add permission.
                        if (WebConfigManager.GetConfigByCache().isDeBug)
                        {
                            grid.AddGridButton(new GridButton(ApiManager.BluetoothSpeaker_ApiManager, GridButtonType.Ajax, "Order", "重置排序", Command + "ResetOrder", "post"));
                        }
                    }
                    if (AdminHelper.CheckMenus(user.UserModel, Command + "Copy").success)
                    {
                        // Copy and Delete are Ajax buttons posting the selected rows to the Copy
                        // and Delete actions.
                        grid.AddGridButton(new GridButton(ApiManager.BluetoothSpeaker_ApiManager, GridButtonType.Ajax, "Post", "复制", Command + "Copy", "post"));
                    }
                    if (AdminHelper.CheckMenus(user.UserModel, Command + "Delete").success)
                    {
                        grid.AddGridButton(new GridButton(ApiManager.BluetoothSpeaker_ApiManager, GridButtonType.Ajax, "Delete", "删除", Command + "Delete", "delete"));
                    }
                }
                // The type dropdown gets a fresh copy of the type map; the isDisplayName and
                // isInitialize dropdowns use the "False"/"True" keyed maps below, and MinTime and
                // MaxTime bound the add-time range.
                grid
                      .AddGridSearch(new GridSearch(DoNetControl.DropDownList, true, "type" , "请选择命令类型", "", 0, channelTypeList
                  .ToDictionary(m => m.Key, m => m.Value)
                  , ""))
                    .AddGridSearch(new GridSearch(DoNetControl.TextBox, true, "Title", "备注", "", 100, "", ""))
                    .AddGridSearch(new GridSearch(DoNetControl.TextBox, true, "name", "名称", "", 100, "", ""))
                    .AddGridSearch(new GridSearch(DoNetControl.DropDownList, true, "isDisplayName", "请选择是否显示", "", 0, GetIsDisplayNameDictionary(), ""))
                    .AddGridSearch(new GridSearch(DoNetControl.DropDownList, true, "isInitialize", "请选择是否初始化", "", 0, GetIsInitializeDictionary(), ""))
                    .AddGridSearch(new GridSearch(DoNetControl.DateTime, true, "MinTime", "添加时间", "", 100, "", ""))
                    .AddGridSearch(new GridSearch(DoNetControl.DateTime, true, "MaxTime", "添加时间", "", 100, "", ""));

                return grid;
            }


            public static FormValidator GetFormValidator(long webId, BlueCommandType blueCommandType, string groupName, string noId = "")
            {
                // Pass-through so callers in this class share one validator source; noId defaults
                // to an empty string.
                return BluetoothCommandConfigManager.GetFormValidator( webId, blueCommandType, groupName, noId );
            }


            public static Dictionary<string, string> GetIsDisplayNameDictionary()
            {
                // Keys are the text bool.ToString() gives, "False" and "True", so a selected value
                // lines up with the text form of the isDisplayName flag.
                return new Dictionary<string, string>()
                    {
                        {false.ToString(), "不显示"},
                        { true.ToString(),"显示"}
                    };
            }

            public static Dictionary<string, string> GetIsInitializeDictionary()
            {
                // Same "False"/"True" key scheme as the display-name map, used by the isInitialize
                // search dropdown.
                return new Dictionary<string, string>()
                    {
                        {false.ToString(), "无需初始化"},
                        { true.ToString(),"初始化"}
                    };
            }


            /// <summary>
            /// 删除缓冲
            /// </summary>
            public static void RemoveCache()
            {
                // One prefix removal clears the GetColumnList, GetReceptionAllList (both cached
                // overloads) and GetDictionary entries together, since each of their keys starts
                // with Command + "_".
                CacheHelper.RemoveStart(Command + "_");
            }

            public static Dictionary<string, string> GetColumnList()
            {
                // Builds and caches a map of the public instance property names of
                // BluetoothCommand, name to name, leaving out the key and the audit fields.
                return CacheHelper.GetOrSet(Command + "_GetColumnList_", () =>
                {
                    var list = new Dictionary<string, string>();
                    try
                    {
                        var pplist = typeof(BluetoothCommand).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                        if (pplist != null)
                        {
                            foreach (var p in pplist)
                            {
                                // The excluded names are the ID and the add/last time and IP
                                // fields, which Insert and Update set themselves.
                                if (p.Name != "ID" && p.Name != "AddTime" && p.Name != "AddIp" && p.Name != "LastTime" && p.Name != "LastIp")
                                {
                                    list[p.Name] = p.Name;
                                }
                            }
                        }
                    }
                    catch { }
                    return list;
                });
            }


            /// <summary>
            /// 添加
            /// </summary>
            /// <param name="model">蓝牙指令</param>
            public static ResultModel Insert(BluetoothCommand model, long webId, BlueCommandType blueCommandType)
            {
                // Returns 1000 when model is null, the validator's failing result when validation
                // fails, 1002 with the saved model on success, and 1003 when the store gives back
                // no positive ID.
                ResultModel resultModel = new ResultModel(Command);
                if (model == null)
                {
                    resultModel.Set(false, 1000L, "获取信息失败！");
                    return resultModel;
                }  
                // Validation uses group "1" of the validator for this command type; its
                // ResultModel replaces the one created above.
                resultModel = GetFormValidator( webId, blueCommandType, "1" ).Check(model);
                if (!resultModel.success)
                {
                    return resultModel;
                }
               
                // Resets the validator's result to this manager's command name before the final
                // outcome is set.
                resultModel.Set(Command);
                // The type always comes from the parameter and overrides whatever the posted model
                // carried.
                model.type = blueCommandType;
                model.AddTime = TimeHelper.Now;
                model.AddIp = IPUrlHelper.GetIP();
                // Last time and IP start equal to the add values, so a new record has matching add
                // and update audits.
                model.LastTime = model.AddTime;
                model.LastIp = model.AddIp;

                // The store returns the new ID; zero or a negative value is treated as failure and
                // nothing is published.
                model.ID = DAL.BluetoothCommandServices.Insert(model);
                if (model.ID > 0)
                {
                    RemoveCache();
                    // The result of PublishAsync is not waited on here, so the caller gets its
                    // result without waiting for subscribers.
                    DefaultSubscribeManager.Instanse.PublishAsync(model);
                    resultModel.Set(true, 1002L, "操作成功！", model);
                    return resultModel;
                }
                else
                {
                    resultModel.Set(false, 1003L, "操作失败！");
                    return resultModel;
                }
            }


            /// <summary>
            /// 修改BluetoothCommand
            /// </summary>
            /// <param name="model">蓝牙指令</param>
            public static ResultModel Update(BluetoothCommand model, long webId, BlueCommandType blueCommandType)
            {
                // Same validation flow as Insert, with codes 2000 (null model), 2002 (no stored
                // row), 2003 (saved) and 2004 (store update failed).
                ResultModel resultModel = new ResultModel(Command);
                if (model == null)
                {
                    resultModel.Set(false, 2000L, "获取信息失败！");
                    return resultModel;
                }   
                resultModel = GetFormValidator( webId, blueCommandType, "1" ).Check(model);
                if (!resultModel.success)
                {
                    return resultModel;
                }
                 
                resultModel.Set(Command);
                // Loads the stored row so that the saved record is built from database values, not
                // from the posted model as a whole.
                var DBdata = GetModelbyId(model.ID);
                if (DBdata == null)
                {
                    resultModel.Set(false, 2002L, "未找到该信息！");
                    return resultModel;
                }
                // Copies posted values onto the stored row, guided by the item array of the same
                // group "1" validator.
                DBdata.SetChangeValue(model, GetFormValidator( webId, blueCommandType, "1" ).GetFormValidatorItemArray());
                // Type and the last-audit fields are set after the copy, so posted values cannot
                // override them.
                DBdata.type = blueCommandType;
                DBdata.LastTime = TimeHelper.Now;
                DBdata.LastIp = IPUrlHelper.GetIP();
                if (DAL.BluetoothCommandServices.Update(DBdata))
                {
                    RemoveCache();
                    // Publishes and returns the updated stored row, not the posted model.
                    DefaultSubscribeManager.Instanse.PublishAsync(DBdata);
                    resultModel.Set(true, 2003L, "操作成功！", DBdata);
                    return resultModel;
                }
                else
                {
                    resultModel.Set(false, 2004L, "操作失败！");
                    return resultModel;
                }
            }


            /// <summary>
            /// 根据ID删除BluetoothCommand
            /// </summary>
            /// <param name="id">索引</param>
            public static ResultModel DeletebyId(long id)
            {
                // A record that is already missing counts as success (3000, value 0), so deleting
                // the same ID twice does not report an error.
                ResultModel resultModel = new ResultModel(Command);
                if (GetModelbyId(id) == null)
                {
                    resultModel.Set(true, 3000L, "操作成功！", 0);
                    return resultModel;
                }
                // The cache is cleared only after the store confirms the delete.
                if (DAL.BluetoothCommandServices.DeletebyId(id))
                {
                    RemoveCache();
                    resultModel.Set(true, 3002L, "操作成功！");
                    return resultModel;
                }
                else
                {
                    resultModel.Set(false, 3003L, "操作失败！");
                    return resultModel;
                }
            }
            /// <summary>
            /// 批量删除通过ID
            /// </summary>
            /// <param name="idlist">Id列表</param>
            /// <returns></returns>
            public static ResultModel DeleteList(IList<long> idlist)
            {
                ResultModel resultModel = new ResultModel(Command);
                // A null or empty list gives 4000 without touching the store; otherwise the whole
                // list goes to the DAL in one call, and its boolean decides between 4004 and 4005.
                if (idlist == null || idlist.Count == 0)
                {
                    resultModel.Set(false, 4000L, "请选择要删除的信息！");
                    return resultModel;
                }
                if (DAL.BluetoothCommandServices.DeleteList(idlist))
                {
                    RemoveCache();
                    resultModel.Set(true, 4004L, "操作成功！");
                    return resultModel;
                }
                else
                {
                    resultModel.Set(false, 4005L, "操作失败！");
                    return resultModel;
                }
            }
        /// <summary>
        /// 上下移动
        /// </summary> 
        /// <param name="Id"></param> 
        /// <param name="move">true 向上 false 向下</param>
        public static ResultModel MoveOrderBy(long Id, bool move, Expression<Func<BluetoothCommand, bool>> exp)
        {
            // Swaps this record's SortTime with its nearest neighbour in the move direction,
            // looking only at rows that match exp.
            ResultModel resultModel = new ResultModel(Command);
            var model = GetModelbyId( Id );
            if (model == null)
            {
                resultModel.Set(false, 6000L, "获取信息失败！");
                return resultModel;
            }
            // A null filter becomes match-all, so the And calls below have an expression to
            // extend.
            if (exp == null)
            {
                exp = m => true;
            }
            // mTime keeps the original value, because model.SortTime is overwritten below and the
            // neighbour needs the old time.
            DateTime mTime = model.SortTime;
            IList<BluetoothCommand> modelList = null;

            if (move)
            {
                // Moving up: candidates have SortTime at or above mTime, excluding this row; count
                // 1 with the SortTime-then-ID ordering and flag false yields one row, which is
                // taken as the neighbour.
                exp = exp.And((li) => li.SortTime >= mTime && li.ID != Id);
                modelList = GetAllList(1, exp, new Dictionary<Expression<Func<BluetoothCommand, object>>, bool>{
					{m=>m.SortTime, false},
					{m=>m.ID, false}
				});
            }
            else
            {
                // Moving down mirrors moving up: SortTime at or below mTime, with the ordering
                // flag true.
                exp = exp.And((li) => li.SortTime <= mTime && li.ID != Id);
                modelList = GetAllList(1, exp, new Dictionary<Expression<Func<BluetoothCommand, object>>, bool>{
					{m=>m.SortTime, true},
					{m=>m.ID, true}
				});
            }
            if (modelList != null && modelList.Count > 0)
            {
                // Equal times cannot be swapped, so this row is moved one second past the
                // neighbour: with both rows at 10:00:05, moving up gives this row 10:00:06 and
                // leaves the neighbour at 10:00:05.
                if (model.SortTime == modelList[0].SortTime)
                {
                    model.SortTime = model.SortTime.AddSeconds(move ? 1 : -1);
                }
                else
                {
                    // Otherwise the times are swapped: this row at 10:00:05 and the neighbour at
                    // 10:00:07, moving up, become 10:00:07 and 10:00:05.
                    model.SortTime = modelList[0].SortTime;
                    modelList[0].SortTime = mTime;
                }
                // Both rows are saved in one UpdateList call, including the neighbour whose value
                // did not change in the equal-time case.
                if (DAL.BluetoothCommandServices.UpdateList(new List<BluetoothCommand>() { model, modelList[0] }))
                {
                    RemoveCache();
                    resultModel.Set(true, 6001L, "操作成功！");
                }
                else
                {
                    resultModel.Set(false, 6002L, "操作失败！");
                }
            }
            else
            {
                // No neighbour means the row is already at the end in that direction, so it
                // reports success without writing anything.
                resultModel.Set(true, 6001L, "操作成功！");
            }
            return resultModel;
        }

        /// <summary>
        /// 重置排序
        /// </summary> 
        /// <param name="idlist">Id列表</param>
        public static ResultModel ResetOrder(IList<long> idlist)
        {
            // Rewrites SortTime for the chosen rows to consecutive seconds ending at the current
            // time, keeping their present relative order.
            ResultModel resultModel = new ResultModel(Command);
            if (idlist == null || idlist.Count == 0)
            {
                resultModel.Set(false, 7000L, "请选择要重置排序的信息！");
                return resultModel;
            }

            // Fetches with count 0 and an ID filter; the rows fetched, not the ID list, decide
            // what gets updated, so IDs with no stored row are dropped.
            var modelList = GetAllList(0, li => idlist.Contains(li.ID), new Dictionary<Expression<Func<BluetoothCommand, object>>, bool>{
					{m=>m.SortTime, false},
					{m=>m.ID, false}
				});
            // When no ID matches a stored row, the result is the same 7000 message as for an empty
            // list.
            if (modelList == null || modelList.Count == 0)
            {
                resultModel.Set(false, 7000L, "请选择要重置排序的信息！");
                return resultModel;
            }


            DateTime newTime = TimeHelper.Now;
            // Walks backwards from the last row: with three rows and current time T, the last row
            // gets T, the middle one T minus 1s and the first T minus 2s, so every time is unique
            // and one second apart.
            for (int i = modelList.Count ; i > 0; i--)
            { 
                modelList[i - 1].SortTime = newTime;
                newTime = newTime.AddSeconds(-1);
            }

            if (DAL.BluetoothCommandServices.UpdateList(modelList))
            {
                RemoveCache();
                resultModel.Set(true, 7002L, "操作成功！");
            }
            else
            {
                resultModel.Set(false, 7003L, "操作失败！");
            }

            return resultModel;
        }

            /// <summary>
            /// 修改是否显示状态
            /// </summary>
            /// <param name="Id"></param> 
            /// <param name="status"></param>
            /// <returns></returns>
            public static ResultModel IsDisplayName(long Id, bool status)
            {
                // Changes only isDisplayName on the stored row and saves it, with no validation,
                // audit update or publish; it shares codes 6000 to 6002 with MoveOrderBy.
                ResultModel resultModel = new ResultModel(Command);
                var model = GetModelbyId(Id);
                if (model == null)
                {
                    resultModel.Set(false, 6000L, "获取信息失败！");
                    return resultModel;
                }
                model.isDisplayName = status;

                if (DAL.BluetoothCommandServices.Update(model))
                {
                    RemoveCache();
                    resultModel.Set(true, 6001L, "操作成功！");
                }
                else
                {
                    resultModel.Set(false, 6002L, "操作失败！");
                }

                return resultModel;
            }

            /// <summary>
            /// 复制
            /// </summary>
            /// <param name="idlist"></param>
            /// <returns></returns>
            public static ResultModel CopyList(IList<long> idlist)
            {
                // Loads the listed rows, makes one copy of each by calling CopyToModel onto a new
                // BluetoothCommand, and inserts all copies in one InsertList call.
                ResultModel resultModel = new ResultModel(Command);
                if (idlist == null || idlist.Count == 0)
                {
                    resultModel.Set(false, 5000L, "请选择要复制的信息！");
                    return resultModel;
                }
                IList<BluetoothCommand> modelList = GetAllList(0, li => idlist.Contains(li.ID));
                // 5002 covers the case where none of the IDs matches a stored row.
                if (modelList == null || modelList.Count == 0)
                {
                    resultModel.Set(false, 5002L, "请选择要复制的信息！");
                    return resultModel;
                }
                List<BluetoothCommand> copyList = new List<BluetoothCommand>();
                foreach (BluetoothCommand model in modelList)
                {
                    copyList.Add(model.CopyToModel(new BluetoothCommand()));
                }
                if (DAL.BluetoothCommandServices.InsertList(copyList))
                {
                    RemoveCache();
                    resultModel.Set(true, 5003L, "操作成功！");
                }
                else
                {
                    resultModel.Set(false, 5004L, "操作失败！");
                }
                return resultModel;
            }

            /// <summary>
            /// 根据ID获取BluetoothCommand
            /// </summary>
            /// <param name="ID">ID</param>
            /// <returns></returns>
            public static BluetoothCommand GetModelbyId(long ID)
            {
                // Reads straight from the store with no cache, so Update, delete, move and display
                // changes work on current values.
                return DAL.BluetoothCommandServices.GetModelbyId(ID);
            }


            /// <summary>
            /// 根据搜索条件返回BluetoothCommand列表(分页)
            /// </summary>
            /// <param name="pageSize">每页大小</param>
            /// <param name="pageIndex">当前页</param>
            /// <param name="doCount">总条数</param>
            /// <param name="linqOrder">排序</param>
            /// <param name="isDesc">是否倒序</param>
            /// <param name="linqWhere">Where条件</param>
            public static IList<BluetoothCommand> GetAllList(int pageSize, int pageIndex, out long doCount,
                Expression<Func<BluetoothCommand, object>> linqOrder = null, bool isDesc = false,
                Expression<Func<BluetoothCommand, bool>> linqWhere = null)
            {
                // Paged query with a single order expression and direction; doCount receives the
                // total from the DAL.
                return DAL.BluetoothCommandServices.GetAllList(pageSize, pageIndex, out doCount,
                    linqOrder, isDesc, linqWhere);
            }

            /// <summary>
            /// Paged query with several sort keys: each dictionary entry pairs an order expression
            /// with its flag.
            /// </summary>
            public static IList<BluetoothCommand> GetAllList(int pageSize, int pageIndex, out long doCount,
                Dictionary<Expression<Func<BluetoothCommand, object>>, bool> linqOrder,
                Expression<Func<BluetoothCommand, bool>> linqWhere = null)
            {
                return DAL.BluetoothCommandServices.GetAllList(pageSize, pageIndex, out doCount,
                    linqOrder, linqWhere);
            }
            /// <summary>
            /// 根据搜索条件返回BluetoothCommand列表（只有多少条）
            /// </summary>
            public static IList<BluetoothCommand> GetAllList(int count = 0,
                Expression<Func<BluetoothCommand, bool>> linqWhere = null,
                Expression<Func<BluetoothCommand, object>> linqOrder = null, bool isDesc = false)
            {
                // Count-limited query without paging, using one order expression and direction.
                return DAL.BluetoothCommandServices.GetAllList(count,
                    linqWhere, linqOrder, isDesc);
            }
            public static IList<BluetoothCommand> GetAllList(int count, Expression<Func<BluetoothCommand, bool>> linqWhere, Dictionary<Expression<Func<BluetoothCommand, object>>, bool> linqOrder)
            {
                // Count-limited query with several sort keys; MoveOrderBy, ResetOrder and
                // GetDictionary use this overload.
                return DAL.BluetoothCommandServices.GetAllList(count, linqWhere, linqOrder);
            }
            /// <summary>
            /// 根据搜索条件返回条数
            /// </summary>
            public static long GetCount(Expression<Func<BluetoothCommand, bool>> linqWhere = null)
            {
                // Passes linqWhere straight to the DAL, including a null value.
                return DAL.BluetoothCommandServices.GetCount(linqWhere);
            }

            /// <summary>
            /// 前台调用
            /// </summary>
            /// <param name="count"></param>
            /// <param name="linqWhere"></param>
            /// <returns></returns>
            public static IList<BluetoothCommand> GetReceptionAllList(int count, Expression<Func<BluetoothCommand, bool>> linqWhere,
                Expression<Func<BluetoothCommand, object>> linqOrder, bool isDesc)
            {
                // A null filter becomes match-all and a null order becomes ID, so no part of the
                // cache key is null; the key joins count, both expressions through ToCacheKey and
                // isDesc, so each distinct query has its own entry until RemoveCache runs.
                if (linqWhere == null)
                {
                    linqWhere = MyExtensions.True<BluetoothCommand>();
                }
                if (linqOrder == null)
                {
                    linqOrder = model => model.ID;
                }
                return CacheHelper.GetOrSet(Command + "_GetReceptionAllList_" + count + "_" + linqWhere.ToCacheKey() + "_" + linqOrder.ToCacheKey() + "_" + isDesc, () =>
                {
                    return DAL.BluetoothCommandServices.GetAllList(count, linqWhere, linqOrder, isDesc);
                });
            }

            /// <summary>
            /// Same caching for several sort keys; the default is SortTime then ID with flag true.
            /// </summary>
            public static IList<BluetoothCommand> GetReceptionAllList(int count, Expression<Func<BluetoothCommand, bool>> linqWhere,
                Dictionary<Expression<Func<BluetoothCommand, object>>, bool> linqOrder = null)
            {
                if (linqWhere == null)
                {
                    linqWhere = MyExtensions.True<BluetoothCommand>();
                }
                if (linqOrder == null)
                {
                    linqOrder = new Dictionary<Expression<Func<BluetoothCommand, object>>, bool>()
                    {
                        {model=> model.SortTime, true},
                        {model => model.ID, true }
                    };
                }
                return CacheHelper.GetOrSet(Command + "_GetReceptionAllList_" + count + "_" + linqWhere.ToCacheKey() + "_" + linqOrder.ToCacheKey(), () =>
                {
                    return DAL.BluetoothCommandServices.GetAllList(count, linqWhere, linqOrder);
                });
            }

            /// <summary>
            /// Paged version with the same defaults, but it is not cached, because doCount is an
            /// out value that a cached list could not supply.
            /// </summary>
            public static IList<BluetoothCommand> GetReceptionAllList(int pageSize, int pageIndex, out long doCount,
                Expression<Func<BluetoothCommand, bool>> linqWhere = null,
                Dictionary<Expression<Func<BluetoothCommand, object>>, bool> linqOrder = null)
            {
                if (linqWhere == null)
                {
                    linqWhere = MyExtensions.True<BluetoothCommand>();
                }
                if (linqOrder == null)
                {
                    linqOrder = new Dictionary<Expression<Func<BluetoothCommand, object>>, bool>()
                    {
                        {model=> model.SortTime, true},
                        {model => model.ID, true }
                    };
                }
                return DAL.BluetoothCommandServices.GetAllList(pageSize, pageIndex, out doCount, linqOrder, linqWhere);
            }

            public static Dictionary<string, string> GetDictionary(params BlueCommandType[] blueCommandTypeList)
            {
                // Maps ID text to Title for commands whose type is in the given list, and caches
                // the result per list using the list's JSON text as part of the key.
                return CacheHelper.GetOrSet(Command + "_GetDictionary_" + blueCommandTypeList.Lanravia_ToJsonString(), () =>
                {
                    // Inside the factory a null list becomes empty, so the Contains filter matches
                    // no row and an empty map is cached.
                    blueCommandTypeList = blueCommandTypeList ?? new BlueCommandType[] { };
                    Dictionary<string, string> modelDictionary = new Dictionary<string, string>();
                    var where = MyExtensions.True<BluetoothCommand>();
                    where = where.And(m => blueCommandTypeList.Contains(m.type));
                    // Fetches with count 0 and the same SortTime-then-ID order with flag true as
                    // the front-end list defaults.
                    var modelList = GetAllList(0, where, new Dictionary<Expression<Func<BluetoothCommand, object>>, bool>{
					{model=>model.SortTime, true},
					{model=>model.ID, true}
				});
                    if (modelList != null && modelList.Count > 0)
                    {
                        foreach (var model in modelList)
                        {
                            // The key is the ID as text and the value is Title, the grid's 备注
                            // column, not name.
                            modelDictionary.Add(model.ID.ToString(), model.Title);
                        }

                    }
                    return modelDictionary;
                });
            }
        }
}
