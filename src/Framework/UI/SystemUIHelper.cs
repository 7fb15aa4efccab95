/*
 * Turns one page of models plus a FlexiGrid description into an anonymous object ready for JSON
 * serialization. Each row becomes a dictionary keyed by column and row-button names, with each
 * value filled by that entry's GridServiceFun, plus an id read from the model. Alongside the page
 * number and total, the grid's columns, row buttons, toolbar buttons and searches are flattened
 * into plain fields.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lanravia
{
    /// <summary>
    /// 表格数据的 JSON 结构
    /// </summary>
    public static class SystemUIHelper
    {
        /// <summary>
        /// 页码、总数、每行的值，以及表格的列、按钮和搜索项
        /// </summary>
        public static object ToResultJson<T>(UIContextBase.FlexiGrid grid, int page, long total, IEnumerable<T> list)
        {
            var rows = new List<object>();
            // A null list yields no rows, but the grid description is still returned.
            foreach (var model in list ?? Enumerable.Empty<T>())
            {
                var cell = new Dictionary<string, object>();
                foreach (var column in grid.Columns)
                {
                    // A column without a function gets null. Row buttons are written next, so a
                    // button whose name equals a column's replaces that column's value.
                    cell[column.Name] = column.Fun?.GetValue(model);
                }
                foreach (var button in grid.ColumnButtons)
                {
                    cell[button.Name] = button.Fun?.GetValue(model);
                }
                // A null model gives a null id. The ?. in the next line also gives a null id when
                // the lookup yields null.
                var id = model == null ? null : UI.GetProperty(model.GetType(), "ID");
                // The anonymous property names id and cell become the JSON keys of each row.
                rows.Add(new { id = id?.GetValue(model), cell });
            }
            // page and total are passed through unchanged, so total must be the match count before
            // paging. The column type is "switch" only for a GridColumnSwitch, whose controller
            // and actionUrl are otherwise null. Enums are sent by name through ToString, and
            // @class produces the key "class".
            return new
            {
                page,
                total,
                rows,
                controller = grid.Controller,
                action = grid.Action,
                usePager = grid.UsePager,
                columns = grid.Columns.Select(c => new
                {
                    type = c is GridColumnSwitch ? "switch" : "column",
                    display = c.Display,
                    name = c.Name,
                    width = c.Width,
                    align = c.Align,
                    sortable = c.Sortable,
                    hide = c.Hide,
                    flag = c.Flag,
                    param = c.Param,
                    controller = (c as GridColumnSwitch)?.Controller,
                    actionUrl = (c as GridColumnSwitch)?.ActionUrl
                }).ToList(),
                columnButtons = grid.ColumnButtons.Select(b => new
                {
                    type = b.Type.ToString(),
                    controller = b.Controller,
                    display = b.Display,
                    name = b.Name,
                    width = b.Width,
                    align = b.Align,
                    @class = b.Class,
                    actionUrl = b.ActionUrl,
                    param = b.Param,
                    sortable = b.Sortable,
                    hide = b.Hide,
                    flag = b.Flag
                }).ToList(),
                buttons = grid.Buttons.Select(b => new
                {
                    type = b.Type.ToString(),
                    controller = b.Controller,
                    name = b.Name,
                    display = b.Display,
                    actionUrl = b.ActionUrl,
                    @class = b.Class,
                    param = b.Param
                }).ToList(),
                searches = grid.Searches.Select(s => new
                {
                    type = s.Control.ToString(),
                    flag = s.Flag,
                    name = s.Name,
                    display = s.Display,
                    defaultValue = s.DefaultValue,
                    width = s.Width,
                    param = s.Param,
                    extra = s.Extra
                }).ToList()
            };
        }
    }
}
