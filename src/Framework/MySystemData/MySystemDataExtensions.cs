/*
 * Fluent helpers for describing columns, plus a helper that collects property names into a
 * dictionary that marks which ones are keys. IsUnicode and HasEnumColumnType change nothing and
 * return the configuration, so calls can still be chained. HasDefaultValue attaches a
 * "DefaultValue" column annotation, which MySystemDataServiceInit later turns into a DEFAULT
 * clause.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Linq.Expressions;

namespace Lanravia
{
    /// <summary>
    /// 属性配置的链式写法
    /// </summary>
    public static class MySystemDataExtensions
    {
        /// <summary>
        /// 非文本属性的 IsUnicode（文本属性用 StringPropertyConfiguration 自带的）；SQLite 的文本都是 Unicode，不作区分
        /// </summary>
        public static T IsUnicode<T>(this T p, bool isUnicode) where T : PrimitivePropertyConfiguration
        {
            // isUnicode is ignored. The same configuration is returned so the chain continues.
            return p;
        }

        /// <summary>
        /// 列默认值，建表时写为 DEFAULT
        /// </summary>
        public static T HasDefaultValue<T>(this T p, object value) where T : PrimitivePropertyConfiguration
        {
            // The annotation name must stay "DefaultValue". The schema builder looks for a custom
            // annotation with exactly this name, and any other name would silently drop the
            // DEFAULT clause.
            p.HasColumnAnnotation("DefaultValue", value);
            return p;
        }

        /// <summary>
        /// 枚举列：存为整数
        /// </summary>
        public static T HasEnumColumnType<T>(this T p) where T : PrimitivePropertyConfiguration
        {
            // Nothing is configured here. Enums already become 64-bit integers when MySystemColumn
            // converts values, and the column type comes from the model's store type.
            return p;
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
            // For a value-type property, such as x => x.Age, the compiler wraps the access in a
            // conversion to object, so that wrapper is unwrapped first. Any body that is not then
            // a plain member access makes the cast below throw InvalidCastException.
            Expression body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            // The indexer overwrites, so adding the same name twice keeps the last isKey flag
            // instead of throwing.
            dict[((MemberExpression)body).Member.Name] = isKey;
            return dict;
        }
    }
}
