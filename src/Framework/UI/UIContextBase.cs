/*
 * Builds grid and form definitions and validates models against form definitions. FlexiGrid and
 * FormValidator collect their parts through Add methods that return the same instance, so calls
 * can be chained. FormValidator stores each item after a callback has filled it in, and Check
 * walks those items in the order they were added. For each item it reads the property of the same
 * name and runs CheckItem, which applies the empty rule, then the range and integer rule, then the
 * regex rules. The first item that fails ends the check with its error text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Lanravia.Enum;

namespace Lanravia
{
    /// <summary>
    /// 后台表格与表单的入口
    /// </summary>
    public static class UIContextBase
    {
        /// <summary>
        /// 创建表格
        /// </summary>
        public static FlexiGrid SimpleGrid(string controller, string action)
        {
            return new FlexiGrid(controller, action);
        }

        /// <summary>
        /// 创建表单
        /// </summary>
        public static FormValidator SimpleFormValidator(string title, string name)
        {
            return new FormValidator(title, name);
        }

        /// <summary>
        /// 表格：列、列按钮、工具按钮、搜索项
        /// </summary>
        public class FlexiGrid
        {
            /// <summary>
            /// The setters are private, so Controller and Action are set only by the constructor
            /// and UsePager only by SetUsePager.
            /// </summary>
            public string Controller { get; private set; }
            public string Action { get; private set; }
            public bool UsePager { get; private set; }
            public List<GridColumn> Columns { get; } = new List<GridColumn>();
            public List<GridColumnButton> ColumnButtons { get; } = new List<GridColumnButton>();
            public List<GridButton> Buttons { get; } = new List<GridButton>();
            public List<GridSearch> Searches { get; } = new List<GridSearch>();

            public FlexiGrid(string controller, string action)
            {
                Controller = controller;
                Action = action;
            }

            public FlexiGrid SetUsePager(bool usePager)
            {
                UsePager = usePager;
                return this;
            }

            public FlexiGrid AddGridColumn(GridColumn column)
            {
                Columns.Add(column);
                return this;
            }

            public FlexiGrid AddGridColumnButton(GridColumnButton button)
            {
                ColumnButtons.Add(button);
                return this;
            }

            public FlexiGrid AddGridButton(GridButton button)
            {
                Buttons.Add(button);
                return this;
            }

            public FlexiGrid AddGridSearch(GridSearch search)
            {
                Searches.Add(search);
                return this;
            }
        }

        /// <summary>
        /// 表单：表单项与校验
        /// </summary>
        public class FormValidator
        {
            public string Title { get; private set; }
            public string Name { get; private set; }
            public string Group { get; private set; }
            /// <summary>
            /// This list is mutable, and GetFormValidatorItemArray returns this same instance
            /// rather than a copy.
            /// </summary>
            public List<FormValidatorItem> formValidatorArray { get; } = new List<FormValidatorItem>();

            public FormValidator(string title, string name)
            {
                Title = title;
                Name = name;
            }

            public FormValidator SetGroup(string group)
            {
                Group = group;
                return this;
            }

            /// <summary>
            /// 新建一个表单项，由 op 填写
            /// </summary>
            public FormValidator AddFormValidatorItem(Action<FormValidatorItem> op)
            {
                var item = new FormValidatorItem();
                // op fills in the item before it is added; if op throws, the item is not added.
                op(item);
                formValidatorArray.Add(item);
                return this;
            }

            public List<FormValidatorItem> GetFormValidatorItemArray()
            {
                return formValidatorArray;
            }

            /// <summary>
            /// 按表单项校验模型，第一个不通过的项给出错误
            /// </summary>
            public ResultModel Check(object model)
            {
                // This result is returned unchanged when the model is null or every item passes;
                // only the first failing item changes it, through Set.
                var result = new ResultModel(Name, 0, true);
                if (model == null)
                {
                    return result;
                }
                foreach (var item in formValidatorArray)
                {
                    var property = UI.GetProperty(model.GetType(), item.Name);
                    // An item with no readable public property of the same name is skipped and
                    // never reported.
                    if (property == null || !property.CanRead)
                    {
                        continue;
                    }
                    var error = CheckItem(item, property.GetValue(model));
                    if (error != null)
                    {
                        return result.Set(false, 0, error);
                    }
                }
                return result;
            }

            /// <summary>
            /// 校验一项，通过返回 null，否则返回错误文字
            /// </summary>
            private static string CheckItem(FormValidatorItem item, object value)
            {
                // The value becomes invariant-culture text, for example true becomes "True" and
                // null becomes "".
                var text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
                // An empty value is checked only against OnEmpty: without an OnEmpty message it
                // passes, and the range and regex rules are not applied to it.
                if (text.Length == 0)
                {
                    return string.IsNullOrEmpty(item.OnEmpty) ? null : item.OnEmpty;
                }
                var input = item.InputValidator;
                if (input != null)
                {
                    // Integer-typed values are compared by value; anything else is compared by
                    // text length. For example, int 150 with Max "100" fails, while the string
                    // "hello" with Min "6" fails because its length 5 is below 6.
                    decimal number = value != null && IsIntegral(value.GetType()) ? Convert.ToDecimal(value, CultureInfo.InvariantCulture) : text.Length;
                    // A missing or unparsable bound is not checked. StringIsInt accepts an
                    // optional sign followed by digits, so "+12" passes and "1.0" fails.
                    if (TryParseBound(input.Min, out var min) && number < min
                        || TryParseBound(input.Max, out var max) && number > max
                        || input.Type == FormValidType.StringIsInt && !Regex.IsMatch(text, "^[+-]?[0-9]+$"))
                    {
                        return input.Error;
                    }
                }
                var regex = item.RegexValidator;
                // Every pattern in the list must match, and a null pattern becomes "", which
                // matches any text. Matches are not anchored unless the pattern anchors itself.
                if (regex != null && regex.List != null && regex.List.Any(e => !Regex.IsMatch(text, e.GetPattern() ?? "")))
                {
                    return regex.Error;
                }
                return null;
            }

            /// <summary>
            /// Type.GetTypeCode returns an enum's underlying integral code, so enums are excluded
            /// explicitly and are compared by text length.
            /// </summary>
            private static bool IsIntegral(Type type)
            {
                switch (Type.GetTypeCode(type))
                {
                    case TypeCode.SByte:
                    case TypeCode.Byte:
                    case TypeCode.Int16:
                    case TypeCode.UInt16:
                    case TypeCode.Int32:
                    case TypeCode.UInt32:
                    case TypeCode.Int64:
                    case TypeCode.UInt64:
                        return !type.IsEnum;
                    default:
                        return false;
                }
            }

            private static bool TryParseBound(string bound, out decimal value)
            {
                // NumberStyles.Number allows a sign, a decimal point, thousands separators and
                // surrounding spaces, so "1,000" parses as 1000; a null bound returns false.
                return decimal.TryParse(bound, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
            }
        }
    }
}
