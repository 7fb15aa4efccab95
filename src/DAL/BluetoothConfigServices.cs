/*
 * Maps the BluetoothConfig entity to its table and wraps basic storage calls for it. ModelCreating
 * names the table with TableName and sets the key, a Unicode setting, required flags, lengths and
 * defaults for each column. GetDataColumn lists the same columns in the same order, with ID as the
 * only one flagged true. The static Insert, Update and Delete methods pass the model or a
 * predicate to WriteContext and return its success result. GetModelbyId reads through the base
 * GetAllList helper.
 */
using Lanravia;
using Lanravia.Enum;
using Lanravia.MySystemData;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Lanravia.DAL
{
    /// <summary>
    /// 蓝牙配置表
    /// </summary>
    public class BluetoothConfigServices : MySystemDataServiceBase<BluetoothConfig>
    {
        /// <summary>
        /// Lowercases the entity type name, so the table is "bluetoothconfig"; ModelCreating calls
        /// this too, so any caller that needs the table name gets the same value.
        /// </summary>
        public static string TableName()
        {
            return typeof(BluetoothConfig).Name.ToLower();
        }
        /// <summary>
        /// Every property takes its Unicode flag from the shared MyDataHelperAbstract.IsUnicode
        /// setting and is marked required, so each column needs a default for rows that leave it
        /// unset.
        /// </summary>
        public override void ModelCreating(DbModelBuilder builder)
        {
            builder.Entity<BluetoothConfig>().ToTable(TableName());
            // ID is the key that Insert returns and that GetModelbyId, DeletebyId and DeleteList
            // match on.
            builder.Entity<BluetoothConfig>().HasKey(m => m.ID);

            builder.Entity<BluetoothConfig>().Property(m => m.ID).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired();
            // Website is capped at 50 characters and WebsiteUrl at 200; AddIp and LastIp further
            // down are also capped at 50.
            builder.Entity<BluetoothConfig>().Property(m => m.Website).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue("");
            builder.Entity<BluetoothConfig>().Property(m => m.WebsiteUrl).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(200).HasDefaultValue("");
            builder.Entity<BluetoothConfig>().Property(m => m.IsUseWebsiteNavigateTo).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(false);
            // The enum columns use the shared enum column type and default to None, so rows
            // without a choice read back as None.
            builder.Entity<BluetoothConfig>().Property(m => m.AutoConnect).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasEnumColumnType().HasDefaultValue(BluetoothConnectType.None);
            builder.Entity<BluetoothConfig>().Property(m => m.Feedback).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasEnumColumnType().HasDefaultValue(BluetoothFeedbackType.None);
            builder.Entity<BluetoothConfig>().Property(m => m.InitCommandTimes).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<BluetoothConfig>().Property(m => m.IsDeviceSettingEnabled).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(false);
            builder.Entity<BluetoothConfig>().Property(m => m.IsShowDeviceName).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(false);
            builder.Entity<BluetoothConfig>().Property(m => m.IsShowDeviceAddr).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(false);
            builder.Entity<BluetoothConfig>().Property(m => m.IsShowDeviceMode).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(false);
            // The audit columns take their defaults from the base class constants
            // ColumnType_DateTime and ColumnType_LimitText rather than from literal values.
            builder.Entity<BluetoothConfig>().Property(m => m.AddTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
            builder.Entity<BluetoothConfig>().Property(m => m.AddIp).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<BluetoothConfig>().Property(m => m.LastTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
            builder.Entity<BluetoothConfig>().Property(m => m.LastIp).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
        }
        /// <summary>
        /// Each AddProperty call returns the dictionary that is assigned back to dict, so entries
        /// build up in order. The list must stay in step with the columns mapped in ModelCreating.
        /// </summary>
        public static Dictionary<string, bool> GetDataColumn()
        {
            Dictionary<string, bool> dict = new Dictionary<string, bool>();
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.ID, true);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.Website, false);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.WebsiteUrl, false);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.IsUseWebsiteNavigateTo, false);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.AutoConnect, false);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.Feedback, false);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.InitCommandTimes, false);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.IsDeviceSettingEnabled, false);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.IsShowDeviceName, false);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.IsShowDeviceAddr, false);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.IsShowDeviceMode, false);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.AddTime, false);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.AddIp, false);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.LastTime, false);
            dict = PropertyHelper.AddProperty<BluetoothConfig>(dict, m => m.LastIp, false);
            return dict;
        }
        /// <summary>
        /// Returns model.ID as it stands after a successful InsertEntity, or -1 on failure, so
        /// callers must check for -1 before using the value.
        /// </summary>
        public static long Insert(BluetoothConfig model)
        {
            bool result = WriteContext.InsertEntity(model);
            if (result)
            {
                return model.ID;
            }
            return -1;
        }
        public static bool Update(BluetoothConfig model)
        {
            bool result = WriteContext.UpdateEntity(model);
            return result;
        }
        /// <summary>
        /// Deletes the rows matching the ID predicate and returns WriteContext's success flag
        /// unchanged.
        /// </summary>
        public static bool DeletebyId(long id)
        {
            bool result = WriteContext.DeleteEntity<BluetoothConfig>(model => model.ID == id);
            return result;
        }
        public static bool DeleteList(IList<long> idlist)
        {
            // The predicate matches rows whose ID is in idlist, so an empty list matches no rows.
            bool result = WriteContext.DeleteEntity<BluetoothConfig>(model => idlist.Contains(model.ID));
            return result;
        }
        public static BluetoothConfig GetModelbyId(long Id)
        {
            // Returns the first row found, or null when the list is null or empty, so callers see
            // a single not-found case.
            IList<BluetoothConfig> list = GetAllList(1, model => model.ID == Id, null, false);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
    }
}
