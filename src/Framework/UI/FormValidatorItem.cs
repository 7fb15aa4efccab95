/*
 * Describes one form field and its checks through chained setters that each return the same item.
 * Creat fills the title, name and control, taking the name from a property expression or from the
 * given string. The other setters fill optional default, prompt, parameter, visibility and
 * validation settings. InputValidator and RegexValidator only hold the values passed to their
 * constructors, and an item carries them.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Lanravia.Enum;

namespace Lanravia
{
    /// <summary>
    /// 表单项
    /// </summary>
    public class FormValidatorItem
    {
        /// <summary>
        /// Title, Name and Control stay null until Creat is called.
        /// </summary>
        public string Title { get; private set; }
        public string Name { get; private set; }
        public DoNetControl Control { get; private set; }
        public string DefaultValue { get; private set; }
        public string OnShow { get; private set; }
        public string OnFocus { get; private set; }
        /// <summary>
        /// 非空即必填，也是留空时的错误提示
        /// </summary>
        public string OnEmpty { get; private set; }
        /// <summary>
        /// 字符串，或选项字典（值 → 文字）
        /// </summary>
        public object Param { get; private set; }
        public bool Disable { get; private set; }
        /// <summary>
        /// Shown by default, unless SetDisplay(false) is called.
        /// </summary>
        public bool Display { get; private set; } = true;
        public InputValidator InputValidator { get; private set; }
        public RegexValidator RegexValidator { get; private set; }

        /// <summary>
        /// 由模型属性创建（名称取属性名）
        /// </summary>
        public FormValidatorItem Creat<T>(string title, Expression<Func<T, object>> property, DoNetControl control)
        {
            // For a value-type property the body is a conversion to object, so the member access
            // is unwrapped from it.
            var body = property.Body;
            if (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }
            // Only the outer member name is used, so x => x.A.B yields "B". A body that is not a
            // member access throws InvalidCastException.
            return Creat(title, ((MemberExpression)body).Member.Name, control);
        }

        /// <summary>
        /// 由名称创建
        /// </summary>
        public FormValidatorItem Creat(string title, string name, DoNetControl control)
        {
            // Overwrites the fields on this item and returns it, so it can be chained straight off
            // new FormValidatorItem().
            Title = title;
            Name = name;
            Control = control;
            return this;
        }

        public FormValidatorItem SetDefaultValue(string defaultValue)
        {
            DefaultValue = defaultValue;
            return this;
        }

        /// <summary>
        /// 提示文字；empty 非空时为必填项
        /// </summary>
        public FormValidatorItem SetOnShow(string show, string focus, string empty = "")
        {
            OnShow = show;
            OnFocus = focus;
            // empty defaults to "", so calling without it clears an earlier required-field
            // message.
            OnEmpty = empty;
            return this;
        }

        public FormValidatorItem SetParam(Dictionary<string, string> param)
        {
            // The two overloads leave Param holding either a dictionary or a string, so readers
            // must check its runtime type.
            Param = param;
            return this;
        }

        public FormValidatorItem SetParam(string param)
        {
            Param = param;
            return this;
        }

        public FormValidatorItem SetDisable(bool disable)
        {
            Disable = disable;
            return this;
        }

        public FormValidatorItem SetDisplay(bool display)
        {
            Display = display;
            return this;
        }

        public FormValidatorItem SetInputValidator(InputValidator inputValidator)
        {
            InputValidator = inputValidator;
            return this;
        }

        public FormValidatorItem SetRegexValidator(RegexValidator regexValidator)
        {
            RegexValidator = regexValidator;
            return this;
        }
    }

    /// <summary>
    /// 范围校验：整数比较数值，其它比较文字长度
    /// </summary>
    public class InputValidator
    {
        public FormValidType Type { get; private set; }
        public string Min { get; private set; }
        public string Max { get; private set; }
        public string Error { get; private set; }
        public bool Flag1 { get; private set; }
        public bool Flag2 { get; private set; }

        /// <summary>
        /// Min and Max are kept as strings, and flag1 and flag2 default to false.
        /// </summary>
        public InputValidator(FormValidType type, string min, string max, string error, bool flag1 = false, bool flag2 = false)
        {
            Type = type;
            Min = min;
            Max = max;
            Error = error;
            Flag1 = flag1;
            Flag2 = flag2;
        }
    }

    /// <summary>
    /// 正则校验：每个正则都须匹配
    /// </summary>
    public class RegexValidator
    {
        public RegexEnum[] List { get; private set; }
        public string Error { get; private set; }

        /// <summary>
        /// The array is stored as given, without a copy.
        /// </summary>
        public RegexValidator(RegexEnum[] list, string error)
        {
            List = list;
            Error = error;
        }
    }
}
