/*
 * Keeps one stored Bluetooth configuration record and builds the device catalog sent to clients.
 * GetConfigByCache reads the cached record, falls back to GetModelbyAsc and then to a default, and
 * returns a clone. Update checks input against the form built by GetFormValidator, then either
 * inserts a new record or merges into the stored one, and clears the caches afterwards.
 * GetCurrentBluetoothList walks channels, their articles and all Bluetooth commands, turning the
 * command IDs stored on each article into nested, localized command objects through the
 * ConvertBluetoothCommand overloads. The config and the catalog are cached under the same key
 * prefix, so one RemoveCache call drops both.
 */
using Lanravia.BLL;
using Lanravia.DAL;
using Lanravia.Enum;
using Lanravia.Models;
using Lanravia.MySystemData;
using MySoftware;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
namespace Lanravia
{
    public class BluetoothConfigManager
    {
        /// <summary>
        /// Used as the cache key prefix and as the ResultModel command. Both
        /// "BluetoothConfig_Cache_" and "BluetoothConfig_GetCurrentBluetoothListByCache" start with
        /// "BluetoothConfig_", which is the prefix RemoveCache clears.
        /// </summary>
        private static string Command = "BluetoothConfig";
        #region BluetoothConfig 新增或修改蓝牙配置
        /// <summary>
        /// 获取数据，从缓存中
        /// </summary>
        /// <returns></returns>
        public static BluetoothConfig GetConfigByCache()
        {
            var m = CacheHelper.Get(Command + "_Cache_") as BluetoothConfig;
            if (m == null)
            {
                // Only a non-null record is cached, so while the table is empty every call goes
                // back to the data layer.
                m = GetModelbyAsc();
                if (m != null)
                {
                    CacheHelper.Set(Command + "_Cache_", m);
                }
            }
            if (m == null)
            {
                // Fallback used when no record exists. It is not cached, so a record inserted
                // later is picked up on the next call.
                m = new BluetoothConfig
                {
                    AutoConnect = BluetoothConnectType.None,
                    Feedback = BluetoothFeedbackType.None
                };
            }
            return m.Clone();
        }
        public static UIContextBase.FormValidator GetFormValidator(string groupName)
        {
            // Update uses this form definition twice: Check validates the incoming model, and
            // GetFormValidatorItemArray is passed to SetChangeValue. A field added or removed here
            // therefore changes both what is validated and what that call receives. Update always
            // passes "1" as groupName.
            return UIContextBase.SimpleFormValidator("基本设置", "BluetoothConfigManager_GetBaseUpdate").SetGroup(groupName).AddFormValidatorItem((op) =>
              {
                  // The numeric range is given as strings; the message states the intended limit
                  // of 50 characters.
                  op.Creat<BluetoothConfig>("官网", m => m.Website, DoNetControl.TextBox).SetDefaultValue("").SetOnShow("请输入官网", "请输入官网", "请输入官网").SetInputValidator(new InputValidator(FormValidType.Text, "1", "50", "官网请输入50字符以内"));
              }).AddFormValidatorItem((op) =>
                {
                    op.Creat<BluetoothConfig>("官网访问地址", m => m.WebsiteUrl, DoNetControl.TextBox).SetDefaultValue("").SetOnShow("请输入官网访问地址", "请输入官网访问地址", "请输入官网访问地址").SetInputValidator(new InputValidator(FormValidType.Text, "1", "200", "官网访问地址请输入200字符以内"));
                }).AddFormValidatorItem((op) =>
                {
                    // For EnumSelect, the first SetOnShow argument holds pipe-separated option
                    // labels.
                    op.Creat<BluetoothConfig>("允许跳转官网", m => m.IsUseWebsiteNavigateTo, DoNetControl.EnumSelect).SetDefaultValue("").SetOnShow("允许跳转|不允许", "请选择是否允许跳转官网");
                }).AddFormValidatorItem((op) =>
                {
                    // The options come from GetBluetoothConnectTypeList. The upper bound is
                    // long.MaxValue written as a string.
                    op.Creat<BluetoothConfig>("自动连接", m => m.AutoConnect, DoNetControl.Select).SetDefaultValue("").SetParam(GetBluetoothConnectTypeList()).SetOnShow("请选择自动连接", "请选择自动连接", "请选择自动连接").SetInputValidator(new InputValidator(FormValidType.Text, "1", long.MaxValue.ToString(), "请选择自动连接"));
                }).AddFormValidatorItem((op) =>
                {
                    op.Creat<BluetoothConfig>("反馈方式", m => m.Feedback, DoNetControl.Select).SetDefaultValue("").SetParam(GetBluetoothFeedbackTypeList()).SetOnShow("请选择反馈方式", "请选择反馈方式", "请选择反馈方式").SetInputValidator(new InputValidator(FormValidType.Text, "1", long.MaxValue.ToString(), "请选择反馈方式"));
                }).AddFormValidatorItem((op) =>
                {
                    // The prompt says 0 leaves the initial reads to the client, and the validator
                    // message states the range [0,10].
                    op.Creat<BluetoothConfig>("初始化读取次数", m => m.InitCommandTimes, DoNetControl.IntegerTextBox).SetDefaultValue("").SetParam(GetBluetoothFeedbackTypeList()).SetOnShow("请输入连接后初始化读取次数，0为由客户端处理", "请输入连接后初始化读取次数，0为由客户端处理", "请输入连接后初始化读取次数，0为由客户端处理").SetInputValidator(new InputValidator(FormValidType.Text, "0", "10", "初始化读取次数应输入[0,10]区间的数字"));
                }).AddFormValidatorItem((op) =>
                {
                    op.Creat<BluetoothConfig>("允许重命名", m => m.IsDeviceSettingEnabled, DoNetControl.EnumSelect).SetDefaultValue("").SetOnShow("允许|不允许", "请选择是否允许重命名");
                }).AddFormValidatorItem((op) =>
                {
                    op.Creat<BluetoothConfig>("查看设备名称", m => m.IsShowDeviceName, DoNetControl.EnumSelect).SetDefaultValue("").SetOnShow("允许|不允许", "请选择是否允许查看设备名称");
                }).AddFormValidatorItem((op) =>
                {
                    op.Creat<BluetoothConfig>("查看蓝牙地址", m => m.IsShowDeviceAddr, DoNetControl.EnumSelect).SetDefaultValue("").SetOnShow("允许|不允许", "请选择是否允许查看蓝牙地址");
                }).AddFormValidatorItem((op) =>
                {
                    op.Creat<BluetoothConfig>("查看设备型号", m => m.IsShowDeviceMode, DoNetControl.EnumSelect).SetDefaultValue("").SetOnShow("允许|不允许", "请选择是否允许查看设备型号");
                });
        }
        /// <summary>
        /// 获取蓝牙连接方式列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetBluetoothConnectTypeList()
        {
            // Each key is the ToString of an entry's Value and each label is its
            // Lanravia_GetDescription text. ToDictionary throws if two entries produce the same
            // key.
            return EnumExtensions.GetValueEnumList(BluetoothConnectType.None).ToDictionary((x) => { return x.Value.ToString(); }, (x) => { return x.Value.Lanravia_GetDescription(); });
        }
        /// <summary>
        /// 获取反馈方式列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetBluetoothFeedbackTypeList()
        {
            // Built the same way as the connect-type list, but for BluetoothFeedbackType.
            return EnumExtensions.GetValueEnumList(BluetoothFeedbackType.None).ToDictionary((x) => { return x.Value.ToString(); }, (x) => { return x.Value.Lanravia_GetDescription(); });
        }
        /// <summary>
        /// 基本设置
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static ResultModel Update(BluetoothConfig model)
        {
            ResultModel m = new ResultModel(Command);
            if (model == null)
            {
                // A null model is rejected with code 1000 before validation runs.
                m.Set(false, 1000, "获取信息失败！");
                return m;
            }
            // The validator's result replaces m, and on failure it is returned unchanged so its
            // messages reach the caller.
            m = BluetoothConfigManager.GetFormValidator("1").Check(model);
            if (m.success == false)
            {
                return m;
            }
            // Command is set again on the validator's result before the insert or update outcome
            // is written into it.
            m.Set(Command);
            // Whether a stored record already exists decides between insert (codes 1002/1003) and
            // update (codes 2001/2002).
            var model2 = BluetoothConfigManager.GetModelbyAsc();
            if (model2 == null)
            {
                // On insert, the Last* fields copy the Add* values, so both pairs start out
                // identical.
                model.AddTime = TimeHelper.Now;
                model.AddIp = IPUrlHelper.GetIP();
                model.LastTime = model.AddTime;
                model.LastIp = model.AddIp;
                // An ID greater than 0 is taken as a successful insert.
                model.ID = BluetoothConfigServices.Insert(model);
                if (model.ID > 0)
                {
                    // Clears the config and catalog caches so the next GetConfigByCache reloads
                    // from the store.
                    RemoveCache(true);
                    m.Set(true, 1002, "操作成功！", model);
                    return m;
                }
                else
                {
                    m.Set(false, 1003, "操作失败！");
                    return m;
                }
            }
            else
            {
                // The stored record model2 is the one that gets written. The incoming model
                // supplies values through SetChangeValue, driven by the validator's item array;
                // model2's LastTime and LastIp are then set separately.
                Lanravia.UI.SetChangeValue(model2, model, BluetoothConfigManager.GetFormValidator("1").GetFormValidatorItemArray());
                model2.LastTime = TimeHelper.Now;
                model2.LastIp = IPUrlHelper.GetIP();
                if (BluetoothConfigServices.Update(model2))
                {
                    RemoveCache(true);
                    m.Set(true, 2001, "操作成功！", model2);
                    return m;
                }
                else
                {
                    m.Set(false, 2002, "操作失败！");
                    return m;
                }
            }
        }
        /// <summary>
        /// 删除缓存
        /// </summary>
        public static void RemoveCache(bool isReset = false)
        {
            // Removes every cache key that starts with "BluetoothConfig_".
            CacheHelper.RemoveStart(Command + "_");
        }
        #endregion
        /// <summary>
        /// 根据蓝牙连接ID获得某个对象
        /// </summary>
        public static BluetoothConfig GetModelbyId(long ID)
        {
            return BluetoothConfigServices.GetModelbyId(ID);
        }
        /// <summary>
        /// 获取对象
        /// </summary>
        /// <returns></returns>
        public static BluetoothConfig GetModelbyAsc()
        {
            // Passes 1, no filter, ID as the order key and false, and returns the first element or
            // null when the list is empty.
            var models = Lanravia.MySystemData.MySystemDataServiceBase<BluetoothConfig>.GetAllList(1, null, model => model.ID, false);
            if (models != null && models.Count > 0)
            {
                return models[0];
            }
            return null;
        }
        /// <summary>
        /// 获取当前蓝牙系列信息，从缓存中
        /// </summary>
        /// <returns></returns>
        public static List<BluetoothSeriesInfoType> GetCurrentBluetoothListByCache()
        {
            // Cached until RemoveCache runs, for example from the scheduled
            // BluetoothListClearTask.
            return CacheHelper.GetOrSet(Command + "_GetCurrentBluetoothListByCache", () =>
            {
                return GetCurrentBluetoothList();
            });
        }
        /// <summary>
        /// 获取当前蓝牙系列信息（型号，命令等）
        /// </summary>
        /// <returns></returns>
        public static List<BluetoothSeriesInfoType> GetCurrentBluetoothList()
        {
            List<BluetoothSeriesInfoType> models = new List<BluetoothSeriesInfoType>();
            // The result is keyed by channel ID, and each value carries the Title used as the
            // series title.
            var channels = ChannelManager.GetAllIDTitleByType(1, 2, null, false, true);
            if (channels != null && channels.Count > 0)
            {
                var channelIds = channels.Select((m) => m.Key).ToList();
                // Starts from an always-true expression and adds the condition that the article
                // belongs to one of the fetched channels.
                var predicate = MyExtensions.True<Article>().And(m => channelIds.Contains(m.channelId));
                // Articles are ordered by isTop, then sortTime, then ID. The per-channel Where
                // below keeps this order within each series.
                var articles = ArticleManager.GetReceptionAllList(0, predicate, new Dictionary<Expression<Func<Article, object>>, bool>
                {
                    {m=>m.isTop,true },
                    {m=>m.sortTime,true },
                    {m=>m.ID,true }
                });
                if (articles != null && articles.Count > 0)
                {
                    // All commands are loaded once, and this same list is passed to every
                    // conversion instead of looking each ID up separately.
                    var commandList = BluetoothCommandManager.GetReceptionAllList(0, null, null);
                    foreach (var channel in channels)
                    {
                        // A channel with no articles adds no series, so the output follows channel
                        // order and skips empty channels.
                        var items = articles.Where(m => m.channelId == channel.Key);

                        if (items != null && items.Any())
                        {
                            // Each longN field on the article holds one command ID, and
                            // authenticationAbout holds a comma-separated list of IDs. An ID of 0
                            // or one not found in commandList leaves that property null.
                            models.Add(new BluetoothSeriesInfoType
                            {
                                title = channel.Value.Title,
                                list = items.Select(x => new BluetoothInfoType
                                {
                                    name = x.title,
                                    image = x.image,
                                    detailUrl = x.url,
                                    productID = x.titleSub,
                                    serviceUUID = x.text1,
                                    battery = ConvertBluetoothCommand(x.long1, commandList),
                                    shutdown = ConvertBluetoothCommand(x.long2, commandList),
                                    playorpause = ConvertBluetoothCommand(x.long5, commandList),
                                    previous = ConvertBluetoothCommand(x.long6, commandList),
                                    next = ConvertBluetoothCommand(x.long7, commandList),
                                    broadcast = ConvertBluetoothCommand(x.long8, commandList),
                                    volume = ConvertBluetoothCommand(x.long9, commandList),
                                    mode = ConvertBluetoothCommand(x.long10, commandList),
                                    mute = ConvertBluetoothCommand(x.long11, commandList),
                                    doubleconnect = ConvertBluetoothCommand(x.long12, commandList),
                                    commands = ConvertBluetoothCommand(x.authenticationAbout, commandList),
                                    record = ConvertRecordBluetoothCommand(x.long13, commandList)
                                }).ToList()
                            });
                        }
                    }
                }
            }
            return models;
        }
        /// <summary>
        /// 将蓝牙录音命令转换
        /// </summary>
        /// <param name="id"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        private static ReturnRecordBluetoothCommand ConvertRecordBluetoothCommand(long id, IList<BluetoothCommand> list)
        {
            // A null list or an ID of 0 or less returns null, and an ID that is not in the list
            // also returns null.
            if (list == null || id <= 0)
            {
                return null;
            }
            var item = list.FirstOrDefault((x) => x.ID == id);
            if (item == null)
            {
                return null;
            }
            // webInfo supplies the site Language and the DefaultTextLanguage that are passed to
            // LangHelper.GetLang.
            var webInfo = WebInfoManager.GetModelbyCacheId(1);
            // Name and description are translated into the site language. langs and
            // descriptionLangs map each language with Status true, by its CultureName, to its
            // translation. The six record actions are resolved from Long1 to Long6 through the
            // single-ID overload.
            return new ReturnRecordBluetoothCommand()
            {
                type = (int)item.type,
                name = LangHelper.GetLang(webInfo.Language, "Web_BluetoothCommand", item.name, item.name, true, webInfo.DefaultTextLanguage),
                isDisplayName = item.isDisplayName,
                isDisplayDescription = item.isDisplayDescription,
                description = LangHelper.GetLang(webInfo.Language, "Web_BluetoothCommand", item.description, item.description, true, webInfo.DefaultTextLanguage),
                className = item.className,
                color = item.color,
                backgroundColor = item.backgroundColor,
                selectColor = item.selectColor,
                selectBackgroundColor = item.selectBackgroundColor,
                readCommand = item.readCommand,
                valueStart = item.valueStart,
                langs = LanguageInfoManager.GetDictionary().Where((m) => m.Value.Status == true).ToDictionary((x) => x.Value.CultureName, (x) => LangHelper.GetLang(x.Key, "Web_BluetoothCommand", item.name, item.name, true, webInfo.DefaultTextLanguage)),
                descriptionLangs = LanguageInfoManager.GetDictionary().Where((m) => m.Value.Status == true).ToDictionary((x) => x.Value.CultureName, (x) => LangHelper.GetLang(x.Key, "Web_BluetoothCommand", item.description, item.description, true, webInfo.DefaultTextLanguage)),
                stop = ConvertBluetoothCommand(item.Long1, list),
                start = ConvertBluetoothCommand(item.Long2, list),
                pause = ConvertBluetoothCommand(item.Long3, list),
                resume = ConvertBluetoothCommand(item.Long4, list),
                play = ConvertBluetoothCommand(item.Long5, list),
                quit = ConvertBluetoothCommand(item.Long6, list)
            };
        }
        /// <summary>
        /// 将ID转换成蓝牙命令
        /// </summary>
        /// <param name="id"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        private static ReturnBluetoothCommand ConvertBluetoothCommand(long id, IList<BluetoothCommand> list)
        {
            // Same guards as the record conversion: a null list, an ID of 0 or less, or an
            // unmatched ID gives null.
            if (list == null || id <= 0)
            {
                return null;
            }
            var item = list.FirstOrDefault((x) => x.ID == id);
            if (item == null)
            {
                return null;
            }
            var webInfo = WebInfoManager.GetModelbyCacheId(1);
            // Unlike the record variant, this also copies image, selectImage, columns and
            // sendCommand. For Default and ChildCommand types, list is null. For any other type,
            // item.list is read as comma-separated IDs and resolved recursively through the string
            // overload.
            return new ReturnBluetoothCommand
            {
                type = (int)item.type,
                name = LangHelper.GetLang(webInfo.Language, "Web_BluetoothCommand", item.name, item.name, true, webInfo.DefaultTextLanguage),
                isDisplayName = item.isDisplayName,
                isDisplayDescription = item.isDisplayDescription,
                description = LangHelper.GetLang(webInfo.Language, "Web_BluetoothCommand", item.description, item.description, true, webInfo.DefaultTextLanguage),
                image = item.image,
                selectImage = item.selectImage,
                className = item.className,
                color = item.color,
                backgroundColor = item.backgroundColor,
                selectColor = item.selectColor,
                selectBackgroundColor = item.selectBackgroundColor,
                columns = item.columns,
                sendCommand = item.sendCommand,
                readCommand = item.readCommand,
                valueStart = item.valueStart,
                langs = LanguageInfoManager.GetDictionary().Where((m) => m.Value.Status == true).ToDictionary((x) => x.Value.CultureName, (x) => LangHelper.GetLang(x.Key, "Web_BluetoothCommand", item.name, item.name, true, webInfo.DefaultTextLanguage)),
                descriptionLangs = LanguageInfoManager.GetDictionary().Where((m) => m.Value.Status == true).ToDictionary((x) => x.Value.CultureName, (x) => LangHelper.GetLang(x.Key, "Web_BluetoothCommand", item.description, item.description, true, webInfo.DefaultTextLanguage)),
                list = item.type == BlueCommandType.Default || item.type == BlueCommandType.ChildCommand ? null : ConvertBluetoothCommand(item.list, list)
            };
        }
        /// <summary>
        /// 将ID转换成蓝牙命令
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        private static List<ReturnBluetoothCommand> ConvertBluetoothCommand(string ids, IList<BluetoothCommand> list)
        {
            // Distinct keeps the first occurrence of each ID in order, so "3,5,3" becomes [3,5].
            var idList = StringHelper.GetLongList(ids, ',').Distinct().ToList();
            var result = new List<ReturnBluetoothCommand>();
            // A null command list or blank ids leaves result empty.
            if (list != null && !string.IsNullOrWhiteSpace(ids))
            {
                foreach (var m in idList)
                {
                    var p = ConvertBluetoothCommand(m, list);
                    if (p != null)
                    {
                        result.Add(p);
                    }
                }
            }
            // Returns null instead of an empty list. For example, "9" with no command whose ID is
            // 9 gives null.
            return result.Count <= 0 ? null : result;
        }
    }
}
