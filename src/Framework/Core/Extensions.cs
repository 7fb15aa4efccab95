/*
 * Provides general helpers: dictionary reads with defaults and parsing, enum listing and
 * Description lookup, and Json.NET conversion. It also composes predicate expressions, turns
 * expressions into cache keys, copies models by reflection, and supplies two string helpers. And
 * rewrites the right lambda's parameter so that two predicates share one parameter. A visitor
 * appends the values of captured variables, so queries differing only in those values get
 * different cache keys.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace Lanravia
{
    /// <summary>
    /// 字典
    /// </summary>
    [Serializable]
    public class MyDictionary<K, V> : Dictionary<K, V>
    {
        public long GetLongValue(K key, long defaultValue)
        {
            long value;
            // Reads through GetStringValue, so a missing key, a null value or unparsable text all
            // give defaultValue; e.g. a stored int 5 becomes "5" and then 5L.
            return long.TryParse(this.GetStringValue(key), out value) ? value : defaultValue;
        }

        public T GetEnumValue<T>(K key, T defaultValue) where T : struct
        {
            T value;
            // Parsing ignores case and also accepts numeric text, e.g. "2" read as AppOsType
            // yields ios.
            return System.Enum.TryParse(this.GetStringValue(key), true, out value) ? value : defaultValue;
        }
    }

    public static class DictionaryExtensions
    {
        public static string GetStringValue<K, V>(this IDictionary<K, V> dict, K key, string defaultValue = "")
        {
            V value;
            // A null key returns the default instead of reaching TryGetValue, and a key present
            // with a null value also returns the default.
            return key != null && dict.TryGetValue(key, out value) && value != null ? value.ToString() : defaultValue;
        }

        public static V Lanravia_GetOrDefault<K, V>(this IDictionary<K, V> dict, K key, V defaultValue = default)
        {
            V value;
            return key != null && dict.TryGetValue(key, out value) ? value : defaultValue;
        }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// 获取枚举的全部成员
        /// </summary>
        public static List<KeyValuePair<string, T>> GetValueEnumList<T>(this T value) where T : struct, System.Enum
        {
            // The receiver is used only to infer T; its own value is ignored. Each key is the
            // member's ToString() text.
            return System.Enum.GetValues(typeof(T)).Cast<T>().Select(m => new KeyValuePair<string, T>(m.ToString(), m)).ToList();
        }

        /// <summary>
        /// 获取枚举的描述
        /// </summary>
        public static string Lanravia_GetDescription(this System.Enum value)
        {
            // Combined or undefined numeric values have no matching field, so the result falls
            // back to ToString().
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute?.Description ?? value.ToString();
        }

        public static string Lanravia_ToJsonString(this object value)
        {
            return JsonHelper.ToJsonString(value);
        }
    }

    public static class JsonHelper
    {
        public static string ToJsonString(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static MyDictionary<string, object> JsonToMyDictionary(string json)
        {
            var dict = new MyDictionary<string, object>();
            foreach (var item in JObject.Parse(json))
            {
                // Primitive tokens are unwrapped to their CLR values, while nested objects and
                // arrays stay as JToken. A root that is not an object, such as [1], makes
                // JObject.Parse throw.
                dict[item.Key] = item.Value is JValue value ? value.Value : item.Value;
            }
            return dict;
        }
    }

    public static class MyExtensions
    {
        public static Expression<Func<T, bool>> True<T>()
        {
            return m => true;
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            // The right body is rewritten to use the left lambda's parameter so that the combined
            // lambda has a single parameter. AndAlso keeps short-circuiting, so True<T>().And(p)
            // evaluates as true && p.
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(left.Body, new ParameterReplacer(right.Parameters[0], left.Parameters[0]).Visit(right.Body)), left.Parameters);
        }

        /// <summary>
        /// 缓存键：表达式的文字，加上它捕获的变量的值
        /// </summary>
        public static string ToCacheKey(this Expression expression)
        {
            var visitor = new CapturedValues();
            visitor.Visit(expression);
            // Expression text shows captured variables only as member accesses on a closure
            // constant, so their current values are appended. For example, x => x.Id == id with id
            // equal to 5 gives the expression text followed by |5.
            return expression + visitor.Values;
        }

        /// <summary>
        /// 缓存键：各排序字段及其方向
        /// </summary>
        public static string ToCacheKey<TKey>(this Dictionary<TKey, bool> linqOrder) where TKey : Expression
        {
            // Each ordering becomes the key text plus True or False, joined by commas in
            // dictionary enumeration order.
            return string.Join(",", linqOrder.Select(m => m.Key.ToCacheKey() + " " + m.Value));
        }

        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression from, to;

            public ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                this.from = from;
                this.to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                // Compares by reference, so only the exact parameter object is swapped.
                return node == from ? to : node;
            }
        }

        private class CapturedValues : ExpressionVisitor
        {
            public string Values = "";

            protected override Expression VisitMember(MemberExpression node)
            {
                // Only members read directly off a constant, which is how captured locals appear
                // inside a lambda, are evaluated. A member that is not a field is read as a
                // property.
                if (node.Expression is ConstantExpression constant)
                {
                    var field = node.Member as System.Reflection.FieldInfo;
                    Values += "|" + JsonHelper.ToJsonString(field != null ? field.GetValue(constant.Value) : ((System.Reflection.PropertyInfo)node.Member).GetValue(constant.Value));
                }
                return base.VisitMember(node);
            }
        }

        /// <summary>
        /// 复制模型
        /// </summary>
        public static T Clone<T>(this T model) where T : class, new()
        {
            // Makes a shallow copy: reference-typed properties end up shared between source and
            // clone.
            return model.CopyToModel(new T());
        }

        /// <summary>
        /// 将模型的属性值复制到目标模型
        /// </summary>
        public static T CopyToModel<T>(this T model, T target) where T : class
        {
            // Copies only properties of the static type T that can be read and written; properties
            // added by a derived runtime type are not copied.
            foreach (var p in typeof(T).GetProperties().Where(p => p.CanRead && p.CanWrite))
            {
                p.SetValue(target, p.GetValue(model));
            }
            return target;
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// 截取到指定长度
        /// </summary>
        public static string GetLength2(this string value, int length)
        {
            // Returns at most length characters; value must not be null.
            return value.Length > length ? value.Substring(0, length) : value;
        }

        /// <summary>
        /// 去掉结尾的字符串
        /// </summary>
        public static string TrimEnd(this string value, string suffix)
        {
            // Removes a single trailing occurrence, e.g. a.js.js with suffix .js gives a.js. A
            // null or empty suffix returns the value unchanged.
            return !string.IsNullOrEmpty(suffix) && value.EndsWith(suffix) ? value.Substring(0, value.Length - suffix.Length) : value;
        }
    }
}
