using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Linq.Expressions;
using Lanravia.MySystemData;

namespace Lanravia
{
    /// <summary>
    /// 属性配置的链式写法，转到 MySystemDataServiceInit 的同名方法
    /// </summary>
    public static class MySystemDataExtensions
    {
        /// <summary>
        /// 非文本属性的 IsUnicode（文本属性用 StringPropertyConfiguration 自带的）
        /// </summary>
        public static T IsUnicode<T>(this T p, bool isUnicode) where T : PrimitivePropertyConfiguration
        {
            return MySystemDataServiceInit.IsUnicode(p, isUnicode);
        }

        /// <summary>
        /// 列默认值
        /// </summary>
        public static T HasDefaultValue<T>(this T p, object value) where T : PrimitivePropertyConfiguration
        {
            return MySystemDataServiceInit.HasDefaultValue(p, value);
        }

        /// <summary>
        /// 枚举列
        /// </summary>
        public static T HasEnumColumnType<T>(this T p) where T : PrimitivePropertyConfiguration
        {
            return MySystemDataServiceInit.HasEnumColumnType(p);
        }
    }

    /// <summary>
    /// 数据表公共设置
    /// </summary>
    public abstract class MyDataHelperAbstract
    {
        /// <summary>
        /// 文本列是否 Unicode
        /// </summary>
        public static bool IsUnicode = true;
    }

    /// <summary>
    /// 字段名与是否主键的字典
    /// </summary>
    public static class PropertyHelper
    {
        /// <summary>
        /// 加入属性名，isKey 表示主键
        /// </summary>
        public static Dictionary<string, bool> AddProperty<T>(this Dictionary<string, bool> dict, Expression<Func<T, object>> property, bool isKey = false)
        {
            Expression body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            dict[((MemberExpression)body).Member.Name] = isKey;
            return dict;
        }
    }
}
