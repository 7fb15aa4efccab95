/*
 * Defines what a data grid is built from: columns, switch columns, per-row buttons, toolbar
 * buttons and search inputs, none changeable after construction. Cell values come from
 * GridServiceFun, which wraps a typed function as one over object, so columns for any model type
 * can be stored alike. SystemUIHelper calls it for each row. The function properties carry
 * JsonIgnore, so serializing these objects with Newtonsoft.Json leaves the delegates out.
 */
using System;
using Lanravia.Enum;
using Newtonsoft.Json;

namespace Lanravia
{
    /// <summary>
    /// 表格单元格取值函数
    /// </summary>
    public class GridServiceFun
    {
        /// <summary>
        /// The typed function after wrapping, taking the model as object.
        /// </summary>
        private readonly Func<object, object> fun;

        /// <summary>
        /// The constructor is private, so every instance comes from Creat and always has the cast
        /// wrapper.
        /// </summary>
        private GridServiceFun(Func<object, object> fun)
        {
            this.fun = fun;
        }

        /// <summary>
        /// 由模型取值的函数
        /// </summary>
        public static GridServiceFun Creat<T>(Func<T, object> fun)
        {
            // The cast runs on each call. A model of another type throws InvalidCastException, and
            // null for a value-type T throws NullReferenceException.
            return new GridServiceFun(m => fun((T)m));
        }

        /// <summary>
        /// 取一行的值
        /// </summary>
        public object GetValue(object model)
        {
            // Exceptions from the wrapped function reach the caller, which in SystemUIHelper
            // aborts building the whole result.
            return fun(model);
        }
    }

    /// <summary>
    /// 表格列
    /// </summary>
    public class GridColumn
    {
        public string Display { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// The delegate is excluded from JSON. SystemUIHelper sends its output as cell values
        /// instead.
        /// </summary>
        [JsonIgnore]
        public GridServiceFun Fun { get; private set; }
        public bool Sortable { get; private set; }
        public string Align { get; private set; }
        public int Width { get; private set; }
        public bool Hide { get; private set; }
        public bool Flag { get; private set; }
        public string Param { get; private set; }

        /// <summary>
        /// Defaults: not sortable, centered, width 100, visible, flag off, empty param.
        /// </summary>
        public GridColumn(string display, string name, GridServiceFun fun, bool sortable = false, string align = "center", int width = 100, bool hide = false, bool flag = false, string param = "")
        {
            Display = display;
            Name = name;
            Fun = fun;
            Sortable = sortable;
            Align = align;
            Width = width;
            Hide = hide;
            Flag = flag;
            Param = param;
        }
    }

    /// <summary>
    /// 开关列：点击时请求 controller 的 actionUrl
    /// </summary>
    public class GridColumnSwitch : GridColumn
    {
        public string Controller { get; private set; }
        public string ActionUrl { get; private set; }

        /// <summary>
        /// Switch columns always pass sortable false to the base. hide and flag stay false and
        /// param stays empty.
        /// </summary>
        public GridColumnSwitch(string controller, string display, string name, GridServiceFun fun, string actionUrl, string align = "center", int width = 100)
            : base(display, name, fun, false, align, width)
        {
            Controller = controller;
            ActionUrl = actionUrl;
        }
    }

    /// <summary>
    /// 行内按钮
    /// </summary>
    public class GridColumnButton
    {
        public string Controller { get; private set; }
        public GridColumnButtonType Type { get; private set; }
        public string Display { get; private set; }
        public string Name { get; private set; }
        [JsonIgnore]
        public GridServiceFun Fun { get; private set; }
        public string Class { get; private set; }
        public string ActionUrl { get; private set; }
        public string Param { get; private set; }
        public bool Sortable { get; private set; }
        public string Align { get; private set; }
        public int Width { get; private set; }
        public bool Hide { get; private set; }
        public bool Flag { get; private set; }

        /// <summary>
        /// Each m-prefixed argument maps to the property of the same name. The default width is 60,
        /// narrower than the 100 of GridColumn.
        /// </summary>
        public GridColumnButton(string controller, GridColumnButtonType type, string display, string name, GridServiceFun fun, string mclass = "", string mactionUrl = "", string mparam = "", bool msortable = false, string malign = "center", int width = 60, bool mhide = false, bool mflag = false)
        {
            Controller = controller;
            Type = type;
            Display = display;
            Name = name;
            Fun = fun;
            Class = mclass;
            ActionUrl = mactionUrl;
            Param = mparam;
            Sortable = msortable;
            Align = malign;
            Width = width;
            Hide = mhide;
            Flag = mflag;
        }
    }

    /// <summary>
    /// 表格工具栏按钮
    /// </summary>
    public class GridButton
    {
        public string Controller { get; private set; }
        public GridButtonType Type { get; private set; }
        public string Name { get; private set; }
        public string Display { get; private set; }
        public string ActionUrl { get; private set; }
        public string Class { get; private set; }
        public string Param { get; private set; }

        /// <summary>
        /// bclass sets Class, and both it and param default to empty strings.
        /// </summary>
        public GridButton(string controller, GridButtonType type, string name, string display, string actionUrl, string bclass = "", string param = "")
        {
            Controller = controller;
            Type = type;
            Name = name;
            Display = display;
            ActionUrl = actionUrl;
            Class = bclass;
            Param = param;
        }
    }

    /// <summary>
    /// 表格搜索项
    /// </summary>
    public class GridSearch
    {
        public DoNetControl Control { get; private set; }
        public bool Flag { get; private set; }
        public string Name { get; private set; }
        public string Display { get; private set; }
        public string DefaultValue { get; private set; }
        public int Width { get; private set; }
        /// <summary>
        /// 字符串，或选项字典（值 → 文字）
        /// </summary>
        public object Param { get; private set; }
        public string Extra { get; private set; }

        /// <summary>
        /// Every value is required and positional, and they are stored as given.
        /// </summary>
        public GridSearch(DoNetControl control, bool flag, string name, string display, string defaultValue, int width, object param, string extra)
        {
            Control = control;
            Flag = flag;
            Name = name;
            Display = display;
            DefaultValue = defaultValue;
            Width = width;
            Param = param;
            Extra = extra;
        }
    }
}
