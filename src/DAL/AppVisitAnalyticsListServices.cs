/*
 * Maps the app visit-record entity to its database table and provides static helpers to create,
 * update, delete and look up those records. ModelCreating is the schema side: it names the table,
 * sets the key, and configures each column's requiredness, maximum length and default, then
 * declares single-column indexes. The static methods are the data side. Writes go through the
 * WriteContext inherited from the base service, and reads go through GetAllList. GetDataColumn
 * supplies a separate table of per-property flags in which only ID is switched on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.Design;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Web;

namespace Lanravia.DAL
{
    /// <summary>
    /// APP客户端访问记录表，提供给APP开关检测和推广链接使用
    /// </summary>
    public class AppVisitAnalyticsListServices : Lanravia.MySystemData.MySystemDataServiceBase<Models.AppVisitAnalyticsList>
    {
        #region 模块初始化
        /// <summary>
        /// Derives the table name from the entity type rather than from a literal, so renaming the
        /// model class renames the table. For example, AppVisitAnalyticsList becomes
        /// appvisitanalyticslist. ModelCreating calls it when mapping the entity.
        /// </summary>
        public static string TableName()
        {
            return typeof(Models.AppVisitAnalyticsList).Name.ToLower();
        }

        /// <summary>
        /// Overrides the base service hook that receives the model builder. Every statement here
        /// targets the same entity, so a new model property needs its own Property line, plus a
        /// HasIndex line if queries filter on it.
        /// </summary>
        public override void ModelCreating(DbModelBuilder builder)
        {
            #region Entity<AppVisitAnalyticsList>
            builder.Entity<Models.AppVisitAnalyticsList>().ToTable(TableName());
            // ID is the sole primary key. GetModelbyId, DeletebyId and DeleteList all filter on
            // it.
            builder.Entity<Models.AppVisitAnalyticsList>().HasKey(m => m.ID);
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.ID).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired();//主键
            // Text columns share one pattern: required, a maximum length, and a default of
            // ColumnType_LimitText. Only the lengths differ, such as 100 here, 128 for ClientIP
            // and 200 for PageUrl, and a longer value will not fit its column.
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.ClientId).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);//移动充电宝监测端ID。该信息只有移动监测仪上报,目前格式为外部ID_会员卡号_时间戳
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.ClientIP).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(128).HasDefaultValue(ColumnType_LimitText);//客户端IP地址
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.Channel).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);//当前APP的渠道，多个渠道用@分割
            // Numeric columns such as HttpCode, VersionCode and RenderDuration default to 0 rather
            // than to the text default.
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.HttpCode).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);//APP开关检测时，是否对应当前APP开关。IOS备案开关检测时，统一返回200，Android为0或-1
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.ISP).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);//网络运行商，电信、联通还是移动的
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.CountryGroup).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);//归属组，包括：中国、欧洲和美洲等
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.Country).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);//归属国家，具体到国家
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.ProvinceGroup).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);//归属省的标识组，包括：台湾、海外、上海和北京等
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.Province).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);//归属具体的××省/市
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.City).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);//归属具体的××市
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.OperatingSystem).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);//操作系统名称。目前支持的系统分为3类：Android、IPhone和IPad
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.OperatingSystemVersion).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);//操作系统版本
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.PageUrl).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(200).HasDefaultValue(ColumnType_LimitText);//请求的页面链接
            // AppOsType is stored through HasEnumColumnType and defaults to the enum member none,
            // so a record saved without a type reads back as none.
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.AppOsType).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasEnumColumnType().HasDefaultValue(Lanravia.Enum.AppOsType.none);//操作系统类型
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.VersionCode).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);//客户端应用程序的版本号
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.RenderDuration).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);//请求渲染持续时间，单位ms
            // AddTime takes ColumnType_DateTime as its default, unlike the text columns above.
            builder.Entity<Models.AppVisitAnalyticsList>().Property(m => m.AddTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);//添加时间

            // Each HasIndex call creates a separate single-column index. Thirteen columns are
            // indexed. ISP, OperatingSystem, OperatingSystemVersion and RenderDuration are not, so
            // filters on those columns have no dedicated index.
            builder.Entity<Models.AppVisitAnalyticsList>().HasIndex(m => m.ClientId);
            builder.Entity<Models.AppVisitAnalyticsList>().HasIndex(m => m.ClientIP);
            builder.Entity<Models.AppVisitAnalyticsList>().HasIndex(m => m.Channel);
            builder.Entity<Models.AppVisitAnalyticsList>().HasIndex(m => m.HttpCode);
            builder.Entity<Models.AppVisitAnalyticsList>().HasIndex(m => m.PageUrl);
            builder.Entity<Models.AppVisitAnalyticsList>().HasIndex(m => m.AppOsType);
            builder.Entity<Models.AppVisitAnalyticsList>().HasIndex(m => m.VersionCode);
            builder.Entity<Models.AppVisitAnalyticsList>().HasIndex(m => m.CountryGroup);
            builder.Entity<Models.AppVisitAnalyticsList>().HasIndex(m => m.ProvinceGroup);
            builder.Entity<Models.AppVisitAnalyticsList>().HasIndex(m => m.Country);
            builder.Entity<Models.AppVisitAnalyticsList>().HasIndex(m => m.Province);
            builder.Entity<Models.AppVisitAnalyticsList>().HasIndex(m => m.City);
            builder.Entity<Models.AppVisitAnalyticsList>().HasIndex(m => m.AddTime);
            #endregion
        }
        #endregion

        #region 后台数据条目管理经常用到的方法（如删除，添加，获取单个数据等）
        /// <summary>
        /// 返回带开关的数据集合
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, bool> GetDataColumn()
        {
            // Builds a new dictionary on every call, so a caller can change the flags it receives
            // without affecting later calls.
            Dictionary<string, bool> listDic = new Dictionary<string, bool>();
            // ID is the only property passed true. Each of the seventeen properties that follow is
            // passed false.
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.ID, true);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.ClientId, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.ClientIP, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.Channel, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.HttpCode, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.ISP, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.CountryGroup, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.Country, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.ProvinceGroup, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.Province, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.City, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.OperatingSystem, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.OperatingSystemVersion, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.PageUrl, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.AppOsType, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.VersionCode, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.RenderDuration, false);
            PropertyHelper.AddProperty<Models.AppVisitAnalyticsList>(listDic, m => m.AddTime, false);
            return listDic;
        }
        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="model">模型</param>
        /// <returns>返回ID</returns>
        public static long Insert(Models.AppVisitAnalyticsList model)
        {
            // InsertEntity reports success as a bool. On success the method reads model.ID after
            // the call rather than before it, returning whatever value the model then holds.
            if (WriteContext.InsertEntity<Models.AppVisitAnalyticsList>(model))
                return model.ID;
            // -1 marks a failed insert, so callers must test for it before using the result as a
            // record ID.
            return -1;
        }

        /// <summary>
        /// 修改记录
        /// </summary>
        /// <param name="model">模型</param>
        /// <returns></returns>
        public static bool Update(Models.AppVisitAnalyticsList model)
        {
            // Passes the whole model to UpdateEntity and returns its success flag unchanged. No
            // field is checked or filled here first.
            return WriteContext.UpdateEntity<Models.AppVisitAnalyticsList>(model);
        }
        /// <summary>
        /// 删除记录(根据记录ID)
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        public static bool DeletebyId(long id)
        {
            // Deletes by predicate rather than by loading the record first. An ID that matches no
            // row is handed to DeleteEntity the same way as one that does, and the returned bool
            // comes straight from that call.
            return WriteContext.DeleteEntity<Models.AppVisitAnalyticsList>(model => model.ID == id);
        }
        /// <summary>
        /// 批量删除记录
        /// </summary>
        /// <param name="idlist">记录ID集合</param>
        /// <returns></returns>
        public static bool DeleteList(IList<long> idlist)
        {
            // The list is captured in the expression and tested with Contains against each
            // record's ID. An empty list matches no records.
            return WriteContext.DeleteEntity<Models.AppVisitAnalyticsList>(model => idlist.Contains(model.ID));
        }
        /// <summary>
        /// 获取某个记录根据ID
        /// </summary>
        /// <param name="Id">id</param>
        /// <returns></returns>
        public static Models.AppVisitAnalyticsList GetModelbyId(long Id)
        {
            // Reuses the general list query with an ID filter and ID ordering instead of a direct
            // key lookup. Because ID is the primary key, at most one record can match.
            var list = GetAllList(1, model => model.ID == Id, model => model.ID, false);
            // Checks for both a null and an empty result, so an ID with no record yields null
            // rather than an indexing exception.
            if (list != null && list.Count > 0)
                return list[0];
            return null;
        }
        #endregion
    }
}
