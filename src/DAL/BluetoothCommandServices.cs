/*
 * Maps the BluetoothCommand entity onto its database table and offers static insert, update,
 * delete and lookup calls for it. ModelCreating receives a DbModelBuilder and declares the table
 * name, key and per-column rules, while GetDataColumn lists the entity's properties with a flag
 * that is true only for ID. Every write method hands its input straight to WriteContext and passes
 * its boolean back, except Insert, which turns success into the model's ID and failure into -1.
 * GetModelbyId reads through the inherited GetAllList and reduces that result to one model or
 * null.
 */
using Lanravia.Enum;
using Lanravia.Models;
using Lanravia.MySystemData;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;

namespace Lanravia.DAL
{
    /// <summary>
    /// WriteContext, GetAllList and the ColumnType_ default values used below are not qualified, so
    /// they come from the MySystemDataServiceBase base typed on BluetoothCommand.
    /// </summary>
    public class BluetoothCommandServices : MySystemDataServiceBase<BluetoothCommand>
    {
        /// <summary>
        /// Derives the name from the entity type at run time, so BluetoothCommand becomes
        /// bluetoothcommand, and renaming the class renames the table that ModelCreating maps to.
        /// </summary>
        public static string TableName()
        {
            return typeof(BluetoothCommand).Name.ToLower();
        }
        /// <summary>
        /// Every property below is marked IsRequired and given the same Unicode setting from the
        /// shared MyDataHelperAbstract.IsUnicode flag, so changing that flag changes Unicode
        /// storage for all columns at once and no column here is left optional.
        /// </summary>
        public override void ModelCreating(DbModelBuilder builder)
        {
            // Calling TableName rather than writing the string keeps the mapped table and any
            // other caller of TableName on one value.
            builder.Entity<BluetoothCommand>().ToTable(TableName());
            // ID is the key that DeletebyId, DeleteList and GetModelbyId filter on and that Insert
            // returns.
            builder.Entity<BluetoothCommand>().HasKey(m => m.ID);
            builder.Entity<BluetoothCommand>().Property(m => m.ID).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired();
            // type goes through HasEnumColumnType and takes BlueCommandType.Command as its default
            // value.
            builder.Entity<BluetoothCommand>().Property(m => m.type).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasEnumColumnType().HasDefaultValue(BlueCommandType.Command);
            // Short text columns pair a HasMaxLength with ColumnType_LimitText as default; Title
            // allows 200 characters, name and description 100, className 50.
            builder.Entity<BluetoothCommand>().Property(m => m.Title).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(200).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<BluetoothCommand>().Property(m => m.name).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);
            // Both display flags default to false.
            builder.Entity<BluetoothCommand>().Property(m => m.isDisplayName).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(false);
            builder.Entity<BluetoothCommand>().Property(m => m.isDisplayDescription).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(false);
            builder.Entity<BluetoothCommand>().Property(m => m.description).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);
            // descriptionLangs, like langs and Text1 to Text5, has no length limit and takes
            // ColumnType_LongText as default instead of ColumnType_LimitText.
            builder.Entity<BluetoothCommand>().Property(m => m.descriptionLangs).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
            builder.Entity<BluetoothCommand>().Property(m => m.className).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<BluetoothCommand>().Property(m => m.image).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(200).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<BluetoothCommand>().Property(m => m.selectImage).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(200).HasDefaultValue(ColumnType_LimitText);
            // The four colour columns are capped at 20 characters each.
            builder.Entity<BluetoothCommand>().Property(m => m.color).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(20).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<BluetoothCommand>().Property(m => m.backgroundColor).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(20).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<BluetoothCommand>().Property(m => m.selectColor).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(20).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<BluetoothCommand>().Property(m => m.selectBackgroundColor).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(20).HasDefaultValue(ColumnType_LimitText);
            // sendCommand, readCommand and valueStart share a 64 character cap.
            builder.Entity<BluetoothCommand>().Property(m => m.sendCommand).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(64).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<BluetoothCommand>().Property(m => m.readCommand).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(64).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<BluetoothCommand>().Property(m => m.valueStart).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(64).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<BluetoothCommand>().Property(m => m.langs).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
            // columns and Long1 to Long6 are the numeric columns and default to 0.
            builder.Entity<BluetoothCommand>().Property(m => m.columns).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            // AddTime, SortTime and LastTime default to ColumnType_DateTime, while AddIp and
            // LastIp are capped at 50 characters.
            builder.Entity<BluetoothCommand>().Property(m => m.AddTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
            builder.Entity<BluetoothCommand>().Property(m => m.AddIp).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<BluetoothCommand>().Property(m => m.SortTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
            builder.Entity<BluetoothCommand>().Property(m => m.LastTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
            builder.Entity<BluetoothCommand>().Property(m => m.LastIp).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<BluetoothCommand>().Property(m => m.Text1).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
            builder.Entity<BluetoothCommand>().Property(m => m.Text2).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
            builder.Entity<BluetoothCommand>().Property(m => m.Text3).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
            builder.Entity<BluetoothCommand>().Property(m => m.Text4).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
            builder.Entity<BluetoothCommand>().Property(m => m.Text5).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
            builder.Entity<BluetoothCommand>().Property(m => m.Long1).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<BluetoothCommand>().Property(m => m.Long2).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<BluetoothCommand>().Property(m => m.Long3).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<BluetoothCommand>().Property(m => m.Long4).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<BluetoothCommand>().Property(m => m.Long5).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<BluetoothCommand>().Property(m => m.Long6).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
        }
        /// <summary>
        /// Entries are added in the same order as the properties are mapped above, and only ID is
        /// passed true. It also includes list, which ModelCreating gives no column rule, so the two
        /// member lists are not the same set.
        /// </summary>
        public static Dictionary<string, bool> GetDataColumn()
        {
            return new Dictionary<string, bool>()
              .AddProperty<BluetoothCommand>(model => model.ID, true)
                .AddProperty<BluetoothCommand>(model => model.type, false)
                .AddProperty<BluetoothCommand>(model => model.Title, false)
                .AddProperty<BluetoothCommand>(model => model.name, false)
                .AddProperty<BluetoothCommand>(model => model.isDisplayName, false)
                .AddProperty<BluetoothCommand>(model => model.isDisplayDescription, false)
                .AddProperty<BluetoothCommand>(model => model.description, false)
                .AddProperty<BluetoothCommand>(model => model.descriptionLangs, false)
                .AddProperty<BluetoothCommand>(model => model.className, false)
                .AddProperty<BluetoothCommand>(model => model.image, false)
                .AddProperty<BluetoothCommand>(model => model.selectImage, false)
                .AddProperty<BluetoothCommand>(model => model.color, false)
                .AddProperty<BluetoothCommand>(model => model.backgroundColor, false)
                .AddProperty<BluetoothCommand>(model => model.selectColor, false)
                .AddProperty<BluetoothCommand>(model => model.selectBackgroundColor, false)
                .AddProperty<BluetoothCommand>(model => model.sendCommand, false)
                .AddProperty<BluetoothCommand>(model => model.readCommand, false)
                .AddProperty<BluetoothCommand>(model => model.valueStart, false)
                .AddProperty<BluetoothCommand>(model => model.langs, false)
                .AddProperty<BluetoothCommand>(model => model.columns, false)
                .AddProperty<BluetoothCommand>(model => model.list, false)
                .AddProperty<BluetoothCommand>(model => model.AddTime, false)
                .AddProperty<BluetoothCommand>(model => model.AddIp, false)
                .AddProperty<BluetoothCommand>(model => model.SortTime, false)
                .AddProperty<BluetoothCommand>(model => model.LastTime, false)
                .AddProperty<BluetoothCommand>(model => model.LastIp, false)
                .AddProperty<BluetoothCommand>(model => model.Text1, false)
                .AddProperty<BluetoothCommand>(model => model.Text2, false)
                .AddProperty<BluetoothCommand>(model => model.Text3, false)
                .AddProperty<BluetoothCommand>(model => model.Text4, false)
                .AddProperty<BluetoothCommand>(model => model.Text5, false)
                .AddProperty<BluetoothCommand>(model => model.Long1, false)
                .AddProperty<BluetoothCommand>(model => model.Long2, false)
                .AddProperty<BluetoothCommand>(model => model.Long3, false)
                .AddProperty<BluetoothCommand>(model => model.Long4, false)
                .AddProperty<BluetoothCommand>(model => model.Long5, false)
                .AddProperty<BluetoothCommand>(model => model.Long6, false);
        }
        /// <summary>
        /// 新增
        /// </summary>
        public static long Insert(BluetoothCommand model)
        {
            // ID is read only after InsertEntity reports success, so the number returned is
            // whatever ID the model holds once that call has finished.
            if (WriteContext.InsertEntity<BluetoothCommand>(model))
            {
                return model.ID;
            }
            // -1 is the failure result, so callers must test for it before using the value as a
            // key.
            return -1;
        }
        /// <summary>
        /// 新增列表
        /// </summary>
        public static bool InsertList(IList<BluetoothCommand> list)
        {
            // The whole list goes to WriteContext in one call, and its boolean is returned
            // unchanged.
            return WriteContext.InsertListEntity<BluetoothCommand>(list);
        }
        /// <summary>
        /// 更新
        /// </summary>
        public static bool Update(BluetoothCommand model)
        {
            // No check is made here that the model exists; success or failure is whatever
            // UpdateEntity reports.
            return WriteContext.UpdateEntity<BluetoothCommand>(model);
        }
        /// <summary>
        /// 更新排序
        /// </summary>
        public static bool UpdateList(IList<BluetoothCommand> list)
        {
            // Sorting is not done here: the list is forwarded as it is to UpdateListEntity, so
            // callers must set the sort fields before calling.
            return WriteContext.UpdateListEntity<BluetoothCommand>(list);
        }
        /// <summary>
        /// 根据编号删除
        /// </summary>
        public static bool DeletebyId(long id)
        {
            // The predicate selects rows whose ID equals id, and DeleteEntity's boolean is
            // returned as the result.
            return WriteContext.DeleteEntity<BluetoothCommand>(model => model.ID == id);
        }
        /// <summary>
        /// 根据编号列表删除
        /// </summary>
        public static bool DeleteList(IList<long> idlist)
        {
            // idlist is captured in the predicate, so a row is removed when its ID appears in the
            // list; an empty list matches no row.
            return WriteContext.DeleteEntity<BluetoothCommand>(model => idlist.Contains(model.ID));
        }
        /// <summary>
        /// 根据编号获取模型
        /// </summary>
        public static BluetoothCommand GetModelbyId(long Id)
        {
            // Asks the inherited GetAllList for rows whose ID equals Id, passing 1, an ordering on
            // ID and false as its other arguments.
            var list = GetAllList(1, model => model.ID== Id, model => model.ID, false);
            // A null result and an empty list are both treated as not found and give null;
            // otherwise the first row returned is the answer.
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
    }
}
