/*
 * Records admin actions in a log table. Modules declare log types as enums and publish display
 * titles through IPermissionsLogType implementations. The manager discovers those implementations
 * by reflection, caches the merged title map, and uses it when writing each row. The services
 * class maps the PermissionsLog entity to its table, column limits and an index on AdminId.
 */
using Lanravia.DAL;
using Lanravia.Models;
using Lanravia.MySystemData;
using Lanravia.PermissionsLogType;
using System;
using System.Data.Entity;
using System.Linq;

namespace Lanravia.PermissionsLogType
{
    /// <summary>
    /// 管理日志类型注册
    /// </summary>
    public interface IPermissionsLogType
    {
        /// <summary>
        /// Insert looks titles up by logType.ToString(), so a key must be the bare member name (for
        /// example BluetoothConfig) to supply a title.
        /// </summary>
        MyDictionary<string, string> RegistTo();
    }

    /// <summary>
    /// The member name of each of these enums becomes the stored LogType string when passed to
    /// PermissionsLogManager.Insert.
    /// </summary>
    public enum AppVersionInfoLogType { AppVersionInfoList }
    public enum AppVisitAnalyticsListLogType { AppVisitAnalyticsListList }
    public enum BluetoothCommandLogType { BluetoothCommandList }
    public enum BluetoothCommandConfigLogType { BluetoothCommandConfig }
    public enum BluetoothConfigLogType { BluetoothConfig }
}

namespace Lanravia.Models
{
    /// <summary>
    /// 管理日志
    /// </summary>
    [Serializable]
    public class PermissionsLog : IModels
    {
        public long ID { get; set; }
        /// <summary>
        /// 日志类型
        /// </summary>
        public string LogType { get; set; } = string.Empty;
        /// <summary>
        /// 日志类型标题
        /// </summary>
        public string Title { get; set; } = string.Empty;
        public long AdminId { get; set; }
        public string UserName { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Message { get; set; } = string.Empty;
        /// <summary>
        /// 相关数据(Json)
        /// </summary>
        public string Data { get; set; } = string.Empty;
        public DateTime AddTime { get; set; } = TimeHelper.Now;
        public string AddIp { get; set; } = string.Empty;
    }
}

namespace Lanravia.DAL
{
    public class PermissionsLogServices : MySystemDataServiceBase<PermissionsLog>
    {
        public override void ModelCreating(DbModelBuilder builder)
        {
            // The table name is the lowercase class name, permissionslog.
            builder.Entity<PermissionsLog>().ToTable(typeof(PermissionsLog).Name.ToLower());
            builder.Entity<PermissionsLog>().HasKey(m => m.ID);
            // Short text columns are capped at 100 characters (AddIp at 50); Message and Data get
            // no length limit.
            builder.Entity<PermissionsLog>().Property(m => m.LogType).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<PermissionsLog>().Property(m => m.Title).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<PermissionsLog>().Property(m => m.AdminId).IsRequired().HasDefaultValue(0);
            builder.Entity<PermissionsLog>().Property(m => m.UserName).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<PermissionsLog>().Property(m => m.Name).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<PermissionsLog>().Property(m => m.Message).IsRequired().HasDefaultValue(ColumnType_LongText);
            builder.Entity<PermissionsLog>().Property(m => m.Data).IsRequired().HasDefaultValue(ColumnType_LongText);
            builder.Entity<PermissionsLog>().Property(m => m.AddTime).IsRequired().HasDefaultValue(ColumnType_DateTime);
            builder.Entity<PermissionsLog>().Property(m => m.AddIp).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<PermissionsLog>().HasIndex(m => m.AdminId);
        }
    }
}

namespace Lanravia.BLL
{
    public static class PermissionsLogManager
    {
        /// <summary>
        /// 各模块注册的日志类型标题
        /// </summary>
        public static MyDictionary<string, string> GetLogTypeDictionary()
        {
            // CacheHelper stores only non-null values, and this factory returns a dictionary in
            // every case, so the reflection scan runs on the first call. Later calls reuse the map
            // until the key is removed.
            return CacheHelper.GetOrSet("PermissionsLog_LogTypes", () =>
            {
                var dict = new MyDictionary<string, string>();
                // Only concrete classes in the assembly that declares IPermissionsLogType are
                // scanned. Each needs a public parameterless constructor for
                // Activator.CreateInstance to succeed.
                foreach (var type in typeof(IPermissionsLogType).Assembly.GetTypes().Where(t => typeof(IPermissionsLogType).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract))
                {
                    foreach (var item in ((IPermissionsLogType)Activator.CreateInstance(type)).RegistTo())
                    {
                        // Indexer assignment means a key registered by two modules keeps the title
                        // seen last in type enumeration order instead of throwing.
                        dict[item.Key] = item.Value;
                    }
                }
                return dict;
            });
        }

        /// <summary>
        /// 写入管理日志
        /// </summary>
        public static long Insert(System.Enum logType, long adminId, string userName, string name, string message, object data = null)
        {
            // Title falls back to the enum name when no module registered one, e.g.
            // BluetoothConfigLogType.BluetoothConfig with no entry gives Title BluetoothConfig.
            // Null strings become empty to satisfy the required columns, and data is serialized to
            // JSON only when supplied.
            var model = new PermissionsLog
            {
                LogType = logType.ToString(),
                Title = GetLogTypeDictionary().GetStringValue(logType.ToString(), logType.ToString()),
                AdminId = adminId,
                UserName = userName ?? "",
                Name = name ?? "",
                Message = message ?? "",
                Data = data == null ? "" : JsonHelper.ToJsonString(data),
                AddIp = IPUrlHelper.GetIP()
            };
            // InsertEntity writes the generated key back into the model, so model.ID is the new
            // row's ID; -1 signals a failed insert.
            return MySystemDataServiceBase.WriteContext.InsertEntity(model) ? model.ID : -1;
        }
    }
}
