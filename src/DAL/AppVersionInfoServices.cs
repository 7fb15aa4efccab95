/*
 * Configures the Entity Framework mapping for AppVersionInfo and offers static insert, update,
 * delete and lookup helpers over WriteContext and the inherited GetAllList. ModelCreating maps the
 * entity to the lowercased class name, marks every column required except the ones it leaves
 * unmarked, and sets per-column lengths, defaults and indexes. GetDataColumn lists the same
 * properties in the same order as the mapping, with only ID flagged true. The unique index on
 * Channel, AppOs and VersionCode lets the database reject a second row for the same channel, OS
 * and version code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using Lanravia.Enum;
using Lanravia.Models;
using Lanravia.MySystemData;

namespace Lanravia.DAL
{
    /// <summary>
    ///     AppVersion表数据服务
    /// </summary>
    public class AppVersionInfoServices : MySystemDataServiceBase<AppVersionInfo>
    {
        public static string TableName()
        {
            // Gives "appversioninfo", which ModelCreating passes to ToTable.
            return typeof(AppVersionInfo).Name.ToLower();
        }


        /// <summary>
        /// Each property uses the shared MyDataHelperAbstract.IsUnicode setting; string columns get
        /// limits of 100 for Channel and Title, 50 for Version, AddIp and LastIp, and 200 for Url.
        /// </summary>
        public override void ModelCreating(DbModelBuilder builder)
        {
            builder.Entity<AppVersionInfo>().ToTable(TableName());

            builder.Entity<AppVersionInfo>()
                .HasKey(m => m.ID);


            builder.Entity<AppVersionInfo>()
                .Property(m => m.ID)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired();

            builder.Entity<AppVersionInfo>()
                .Property(m => m.Channel)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired()
                .HasMaxLength(100)
                .HasDefaultValue(ColumnType_LimitText);

            builder.Entity<AppVersionInfo>()
                .Property(m => m.Title)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired()
                .HasMaxLength(100)
                .HasDefaultValue(ColumnType_LimitText);

            builder.Entity<AppVersionInfo>()
                .Property(m => m.Version)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired()
                .HasMaxLength(50)
                .HasDefaultValue(ColumnType_LimitText);

            // VersionCode is a required numeric column defaulting to 0, and it is part of the
            // unique index below.
            builder.Entity<AppVersionInfo>()
                .Property(m => m.VersionCode)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired().HasDefaultValue(0);

            // Enum columns are mapped through HasEnumColumnType, with AppOs defaulting to android
            // and AppPackageType to AllApp.
            builder.Entity<AppVersionInfo>()
                .Property(m => m.AppOs)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .HasEnumColumnType()
                .IsRequired().HasDefaultValue(AppOsType.android);

            builder.Entity<AppVersionInfo>()
                .Property(m => m.AppPackageType)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .HasEnumColumnType()
                .IsRequired().HasDefaultValue(AppPackageType.AllApp);

            // IsSue, IsSilence and IsForce are all required flags that default to false.
            builder.Entity<AppVersionInfo>()
                .Property(m => m.IsSue)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired().HasDefaultValue(false);

            builder.Entity<AppVersionInfo>()
                .Property(m => m.IsSilence)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired().HasDefaultValue(false);

            builder.Entity<AppVersionInfo>()
                .Property(m => m.IsForce)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired().HasDefaultValue(false);


            builder.Entity<AppVersionInfo>()
                .Property(m => m.Url)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired()
                .HasMaxLength(200)
                .HasDefaultValue(ColumnType_LimitText);

            // Content has no HasMaxLength and takes the long-text default rather than the
            // limited-text one used by the other string columns.
            builder.Entity<AppVersionInfo>()
                .Property(m => m.Content)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired()
                .HasDefaultValue(ColumnType_LongText);


            // AddTime and LastTime share the DateTime column default.
            builder.Entity<AppVersionInfo>()
                .Property(m => m.AddTime)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired()
                .HasDefaultValue(ColumnType_DateTime);

            builder.Entity<AppVersionInfo>()
                .Property(m => m.AddIp)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired()
                .HasMaxLength(50)
                .HasDefaultValue(ColumnType_LimitText);

            builder.Entity<AppVersionInfo>()
                .Property(m => m.LastTime)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired()
                .HasDefaultValue(ColumnType_DateTime);

            builder.Entity<AppVersionInfo>()
                .Property(m => m.LastIp)
                .IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired()
                .HasMaxLength(50)
                .HasDefaultValue(ColumnType_LimitText);

            // 索引

            builder.Entity<AppVersionInfo>().HasIndex(m => m.Channel);
            // Title gets a non-unique index, so the same title can appear in several rows.
            builder.Entity<AppVersionInfo>().HasIndex(m => m.Title);
            // Channel, AppOs and VersionCode together must be unique, so one channel can hold the
            // same version code once for each OS.
            builder.Entity<AppVersionInfo>().HasIndex(m => new { m.Channel, m.AppOs, m.VersionCode }).IsUnique();
        }


        public static Dictionary<string, bool> GetDataColumn()
        {
            // ID is the only property added with true; every other property uses the call's
            // default flag.
            return new Dictionary<string, bool>()
            .AddProperty<AppVersionInfo>(m=>m.ID,true)
.AddProperty<AppVersionInfo>(m=>m.Channel)
.AddProperty<AppVersionInfo>(m=>m.Title)
.AddProperty<AppVersionInfo>(m=>m.Version)
.AddProperty<AppVersionInfo>(m=>m.VersionCode)
.AddProperty<AppVersionInfo>(m=>m.AppOs)
.AddProperty<AppVersionInfo>(m=>m.AppPackageType)
.AddProperty<AppVersionInfo>(m=>m.IsSue)
.AddProperty<AppVersionInfo>(m=>m.IsSilence)
.AddProperty<AppVersionInfo>(m=>m.IsForce)
.AddProperty<AppVersionInfo>(m=>m.Url)
.AddProperty<AppVersionInfo>(m=>m.Content)
.AddProperty<AppVersionInfo>(m=>m.AddTime)
.AddProperty<AppVersionInfo>(m=>m.AddIp)
.AddProperty<AppVersionInfo>(m=>m.LastTime)
.AddProperty<AppVersionInfo>(m=>m.LastIp)
;
        }

        public static long Insert(AppVersionInfo model)
        {
            // Returns the ID read from the model after a successful insert, or -1 when
            // InsertEntity reports failure.
            return WriteContext.InsertEntity(model) ? model.ID : -1;
        }

        public static bool InsertList(IList<AppVersionInfo> list)
        {
            // Returns whatever InsertListEntity reports for the whole list.
            return WriteContext.InsertListEntity(list);
        }

        public static bool Update(AppVersionInfo model)
        {
            return WriteContext.UpdateEntity(model);
        }

        public static bool UpdateList(IList<AppVersionInfo> list)
        {
            return WriteContext.UpdateListEntity(list);
        }

        public static bool DeletebyId(long id)
        {
            // Deletes by matching ID and returns the result of DeleteEntity.
            return WriteContext.DeleteEntity<AppVersionInfo>(model => model.ID == id);
        }

        public static bool DeleteList(IList<long> idlist)
        {
            // Deletes every row whose ID is in idlist; an empty list matches no rows.
            return WriteContext.DeleteEntity<AppVersionInfo>(model => idlist.Contains(model.ID));
        }

        public static AppVersionInfo GetModelbyId(long Id)
        {
            // Filters on ID and orders by ID, then returns the first row, or null when the call
            // returns null or an empty list.
            var dataList = GetAllList(1, model => model.ID == Id, modelTemp => modelTemp.ID);
            if (dataList != null && dataList.Count > 0)
            {
                return dataList[0];
            }
            return null;
        }
    }
}
