/*
 * Maps the BluetoothCommandConfig entity onto a database table and offers static helpers to
 * insert, update, delete and look up its rows. ModelCreating sets the table name, the ID primary
 * key and a per-column configuration on the given DbModelBuilder. GetDataColumn lists the same
 * twenty columns with a primary-key flag. Writes go through the shared
 * MySystemDataServiceBase.WriteContext. The single-row lookup goes through GetAllList, which this
 * class inherits.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Linq;
using System.Linq.Expressions;
using Lanravia.Enum;
using Lanravia.Models;
using Lanravia.MySystemData;

namespace Lanravia.DAL
{
	public class BluetoothCommandConfigServices : MySystemDataServiceBase<BluetoothCommandConfig>
	{
		/// <summary>
        /// 获取数据库表名
        /// </summary>
        /// <returns></returns>
		public static string TableName()
		{
			// The table name is the CLR type name lowercased with the current culture, so
			// "BluetoothCommandConfig" becomes "bluetoothcommandconfig". Renaming the class
			// renames the table it maps to.
			return typeof(BluetoothCommandConfig).Name.ToLower();
		}

        /// <summary>
        /// 创建数据表基本结构
        /// </summary>
        /// <param name="builder"></param>
        public override void ModelCreating(DbModelBuilder builder)
        {
			// Using TableName() here keeps the mapping and any other caller of TableName()
			// pointing at the same table.
			builder.Entity<BluetoothCommandConfig>().ToTable(TableName());
			// ID is the only key, which matches GetDataColumn, where ID is the only entry flagged
			// true. In the property chain below, every column is marked IsRequired except
			// ValidList. String lengths are capped at 50 to 500 depending on the column, and
			// DefaultValue has no HasMaxLength cap.
			builder.Entity<BluetoothCommandConfig>().HasKey(m=>m.ID);
			//"ID","ID"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.ID).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired();
			//"蓝牙命令类型","BlueCommandType"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.BlueCommandType).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
			//"命令标记","Name"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.Name).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);
			//"别名标题","Title"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.Title).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);
			//"控制方式","DoNetControl"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.DoNetControl).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasEnumColumnType().HasDefaultValue(0);
			//"Pid","Pid"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.Pid).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
			//"参数","Param"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.Param).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(200).HasDefaultValue(ColumnType_LimitText);
			//"默认值","DefaultValue"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.DefaultValue).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
			//"页面显示的时候加载的脚本","OnShow"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.OnShow).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(500).HasDefaultValue(ColumnType_LimitText);
			//"是否在管理页面显示","IsDisplay"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.IsDisplay).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(true);
			//"是否禁用","IsDisabled"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.IsDisabled).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(false);
			//"是否必填项","IsRequired"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.IsRequired).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(false);
			//"表单验证类型：全部、自定义","FormValidType"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.FormValidType).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasEnumColumnType().HasDefaultValue(0);
			//"输入字符长度不能小于","MinLength"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.MinLength).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);
			//"输入字符长度不能大于","MaxLength"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.MaxLength).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);
			//"长度限制错误提示","LengthError"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.LengthError).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(500).HasDefaultValue(ColumnType_LimitText);
			//"规则类型","ValidList"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.ValidList).IsUnicode(MyDataHelperAbstract.IsUnicode).HasEnumColumnType().HasDefaultValue(0);
			//"输入验证错误提示","ValidError"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.ValidError).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(500).HasDefaultValue(ColumnType_LimitText);
			//"创建时间","AddTime"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.AddTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
			//"操作人IP地址","AddIp"
			builder.Entity<BluetoothCommandConfig>().Property(m=>m.AddIp).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
		}
		/// <summary>
		/// 获取字段名称与是否主键
		/// </summary>
		/// <returns></returns>
		public static Dictionary<string, bool> GetDataColumn()
		{
			// Keys follow the order of the property mappings in ModelCreating and must equal the
			// property names exactly. The collection initializer calls Add, so a repeated key
			// would throw ArgumentException on every call.
			return new Dictionary<string, bool>{
				{"ID",true},
				{"BlueCommandType",false},
				{"Name",false},
				{"Title",false},
				{"DoNetControl",false},
				{"Pid",false},
				{"Param",false},
				{"DefaultValue",false},
				{"OnShow",false},
				{"IsDisplay",false},
				{"IsDisabled",false},
				{"IsRequired",false},
				{"FormValidType",false},
				{"MinLength",false},
				{"MaxLength",false},
				{"LengthError",false},
				{"ValidList",false},
				{"ValidError",false},
				{"AddTime",false},
				{"AddIp",false}
			};
		}
				/// <summary>
		/// 插入实体
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		public static long Insert(BluetoothCommandConfig model)
		{
			// The ID is read only when InsertEntity reports success, and it is whatever the model
			// holds after that call.
			if(MySystemDataServiceBase.WriteContext.InsertEntity(model))
			{
				return model.ID;
			}
			// A failed insert is signalled by -1, not by an exception, so callers must test for
			// it.
			return -1;
		}

		/// <summary>
		/// 插入实体
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		public static bool InsertList(IList<BluetoothCommandConfig> model)
		{
			// The whole list is handed to the context in one call, so the single bool covers the
			// batch as a whole, not each item.
			return MySystemDataServiceBase.WriteContext.InsertListEntity(model);
		}

		/// <summary>
		/// 更新实体
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		public static bool Update(BluetoothCommandConfig model)
		{
			// The entity is passed as is, and the result is the context's success flag.
			return MySystemDataServiceBase.WriteContext.UpdateEntity(model);
		}

		/// <summary>
		/// 删除记录
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static bool DeletebyId(long id)
		{
			// Rows are chosen by a predicate on ID, so the id is not checked before the call.
			return MySystemDataServiceBase.WriteContext.DeleteEntity<BluetoothCommandConfig>(model=>model.ID==id);
		}

		/// <summary>
		/// 批量删除Id
		/// </summary>
		/// <param name="idlist"></param>
		/// <returns></returns>
		public static bool DeleteList(IList<long> idlist)
		{
			// The predicate keeps rows whose ID appears in idlist. With an empty idlist it matches
			// no row.
			return MySystemDataServiceBase.WriteContext.DeleteEntity<BluetoothCommandConfig>(model =>idlist.Contains(model.ID));
		}

		/// <summary>
		/// 根据Id获取行对象
		/// </summary>
		/// <param name="Id"></param>
		/// <returns></returns>
		public static BluetoothCommandConfig GetModelbyId(long Id)
		{
			// The filter is on the primary key, so at most one row can match. The call passes 1,
			// ID as the ordering key and false.
			IList<BluetoothCommandConfig> m = GetAllList(1,model => model.ID == Id,model=>model.ID,false);
			// Checking both null and Count covers a missing list and an empty result in the same
			// way.
			if(m!=null && m.Count>0)
			{
			    // The first element is the only possible match, because the filter is on the
			    // unique key.
			    return m[0];
			}
			// Callers get null, not an exception, when no row has this ID.
			return null;
		}
	}
}
