/*
 * Copies posted form text into a model's properties and copies property values between two
 * objects, in both cases only for the properties named by a list of form items. GetPostValue reads
 * each item's form field, finds the public instance property with the same name through
 * GetProperty, and converts the text with TryConvert. Items with no field, no matching writable
 * property or text that fails to convert leave the model unchanged. SetChangeValue uses the same
 * name lookup to copy values from source to target. The three list helpers turn enum value lists
 * into key-to-description dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Lanravia.Enum;

namespace Lanravia
{
    /// <summary>
    /// 表单取值与赋值
    /// </summary>
    public static class UI
    {
        /// <summary>
        /// 把提交的表单值按表单项写入模型（转换不了的保持原值）
        /// </summary>
        public static void GetPostValue(object model, IEnumerable<FormValidatorItem> items)
        {
            // With no current request or form, or a null model or item list, the method returns
            // and nothing is written.
            var form = HttpContext.Current?.Request?.Form;
            if (model == null || items == null || form == null)
            {
                return;
            }
            foreach (var item in items)
            {
                // A field absent from the form gives null text and the item is skipped, so the
                // property keeps its value; GetProperty also returns null for a null name.
                var text = item.Name == null ? null : form[item.Name];
                var property = GetProperty(model.GetType(), item.Name);
                if (text == null || property == null || !property.CanWrite)
                {
                    continue;
                }
                // A failed conversion, such as "abc" for an int property, is silently ignored and
                // the old value stays.
                if (TryConvert(text, property.PropertyType, out var value))
                {
                    property.SetValue(model, value);
                }
            }
        }

        /// <summary>
        /// 按表单项把 source 的值复制到 target
        /// </summary>
        public static T SetChangeValue<T>(this T target, T source, IEnumerable<FormValidatorItem> items, IEnumerable<string> ignoreNames = null, bool includeDisabled = false)
        {
            if (target == null || source == null || items == null)
            {
                return target;
            }
            foreach (var item in items)
            {
                // && binds tighter than ||, so an item is skipped when its name is ignored, or
                // when it is disabled and includeDisabled is false.
                if (ignoreNames != null && ignoreNames.Contains(item.Name) || item.Disable && !includeDisabled)
                {
                    continue;
                }
                // The property is resolved on target's runtime type and then read from source with
                // that same PropertyInfo.
                var property = GetProperty(target.GetType(), item.Name);
                if (property != null && property.CanRead && property.CanWrite)
                {
                    property.SetValue(target, property.GetValue(source));
                }
            }
            return target;
        }

        /// <summary>
        /// Each helper seeds GetValueEnumList with one member of its enum and maps every key to
        /// that value's description; ToDictionary throws if two keys are equal.
        /// </summary>
        public static Dictionary<string, string> GetDoNetControlList()
        {
            return DoNetControl.TextInput.GetValueEnumList().ToDictionary(x => x.Key, x => x.Value.Lanravia_GetDescription());
        }

        public static Dictionary<string, string> GetFormValidTypeList()
        {
            return FormValidType.length.GetValueEnumList().ToDictionary(x => x.Key, x => x.Value.Lanravia_GetDescription());
        }

        public static Dictionary<string, string> GetValidTypeList()
        {
            return RegexEnum.none.GetValueEnumList().ToDictionary(x => x.Key, x => x.Value.Lanravia_GetDescription());
        }

        /// <summary>
        /// 按名称取公共实例属性
        /// </summary>
        internal static PropertyInfo GetProperty(Type type, string name)
        {
            // The lookup is case-sensitive because BindingFlags.IgnoreCase is not set, and a null
            // or empty name gives null.
            return string.IsNullOrEmpty(name) ? null : type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        }

        /// <summary>
        /// 文字转为属性类型：枚举（名称或数字）、布尔（true/false/1/0/on）、数字、时间、字符串；可空类型的空文字为 null
        /// </summary>
        private static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            // For a nullable type such as int?, conversion targets the underlying int.
            var t = Nullable.GetUnderlyingType(type) ?? type;
            var s = text.Trim();
            // Blank text for a nullable type succeeds with value null; for a non-nullable int it
            // continues and fails in ChangeType.
            if (s.Length == 0 && t != type)
            {
                return true;
            }
            if (t == typeof(string))
            {
                // Strings keep the untrimmed text, and blank text stays an empty string rather
                // than null.
                value = text;
                return true;
            }
            if (t.IsEnum)
            {
                // An exact-case parse is tried first, then a case-insensitive one; Enum.TryParse
                // also accepts numeric text such as "2".
                return s.Length > 0 && (System.Enum.TryParse(t, s, false, out value) || System.Enum.TryParse(t, s, true, out value));
            }
            if (t == typeof(bool))
            {
                // Lower-casing makes "ON" or "True" match; "off", "yes" and other words fail.
                switch (s.ToLowerInvariant())
                {
                    case "true":
                    case "1":
                    case "on":
                        value = true;
                        return true;
                    case "false":
                    case "0":
                        value = false;
                        return true;
                    default:
                        return false;
                }
            }
            if (t == typeof(DateTime))
            {
                // Parsing uses the invariant culture, so the text's date order follows that
                // culture rather than the server's.
                if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time))
                {
                    value = time;
                    return true;
                }
                return false;
            }
            try
            {
                // Numbers are parsed with the invariant culture, so "1.5" becomes 1.5 for a
                // decimal, while "12.7" for an int throws and returns false, as does any type
                // ChangeType cannot reach.
                value = Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
