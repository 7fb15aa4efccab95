/*
 * Base classes for data services. The non-generic base holds a shared write context and the
 * column-default markers. The generic base is one table: subclasses describe it in ModelCreating,
 * and all reads go through static methods. Each read loads the whole table through the map built
 * by MySystemDataServiceInit, then filters, sorts, counts or pages it in memory through Query. The
 * single-field overloads turn their order expression into a one-entry dictionary with ToOrder, so
 * every path shares the multi-field sort logic.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Lanravia.MySystemData
{
    /// <summary>
    /// 数据服务基类：写入上下文与列默认值标记
    /// </summary>
    public abstract class MySystemDataServiceBase
    {
        /// <summary>
        /// 写入上下文（插入、更新、删除）
        /// </summary>
        public static readonly MySystemDataContext WriteContext = new MySystemDataContext();
        /// <summary>
        /// 有限长度文本的默认值：''
        /// </summary>
        public static readonly ColumnDefault ColumnType_LimitText = new ColumnDefault("''");
        /// <summary>
        /// 长文本的默认值：''
        /// </summary>
        public static readonly ColumnDefault ColumnType_LongText = new ColumnDefault("''");
        /// <summary>
        /// 时间的默认值：当前本地时间
        /// </summary>
        public static readonly ColumnDefault ColumnType_DateTime = new ColumnDefault("(datetime('now','localtime'))");
    }

    /// <summary>
    /// 列默认值标记，Sql 为建表时的 DEFAULT 表达式
    /// </summary>
    public sealed class ColumnDefault
    {
        /// <summary>
        /// The constructor is internal, so code outside this assembly cannot create markers that
        /// carry its own SQL.
        /// </summary>
        internal ColumnDefault(string sql)
        {
            Sql = sql;
        }
        /// <summary>
        /// GetDefaultSql writes this text after DEFAULT without quoting it, so it must be a valid
        /// SQLite expression. That is why the text markers carry '' with the quotes included.
        /// </summary>
        public string Sql { get; }
    }

    /// <summary>
    /// 单表数据服务基类：ModelCreating 描述表结构，静态方法读取数据（条件、排序、分页在内存中执行）
    /// </summary>
    public abstract class MySystemDataServiceBase<T> : MySystemDataServiceBase where T : class, new()
    {
        /// <summary>
        /// 描述表结构
        /// </summary>
        public abstract void ModelCreating(DbModelBuilder builder);

        /// <summary>
        /// 分页列表，pageIndex 从1开始，doCount 为符合条件的总数
        /// </summary>
        public static IList<T> GetAllList(int pageSize, int pageIndex, out long doCount, Expression<Func<T, object>> linqOrder = null, bool isDesc = false, Expression<Func<T, bool>> linqWhere = null)
        {
            // A null order becomes a null dictionary, which leaves rows in the order the table
            // read returned them.
            return GetAllList(pageSize, pageIndex, out doCount, ToOrder(linqOrder, isDesc), linqWhere);
        }

        /// <summary>
        /// 分页列表，排序字典按加入顺序排序，值为 true 表示倒序
        /// </summary>
        public static IList<T> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<Expression<Func<T, object>>, bool> linqOrder, Expression<Func<T, bool>> linqWhere = null)
        {
            // The whole table is filtered and sorted before paging, so the total below counts
            // every match, not just the page.
            IList<T> list = Query(ReadAll(), linqWhere, linqOrder);
            doCount = list.Count;
            // A pageSize below 1 turns paging off and returns every matching row.
            if (pageSize < 1)
            {
                return list;
            }
            // A pageIndex below 1 is treated as 1. Example: pageSize 10 and pageIndex 3 skip 20
            // rows and return rows 21–30. A page past the end returns an empty list.
            return list.Skip((Math.Max(pageIndex, 1) - 1) * pageSize).Take(pageSize).ToList();
        }

        /// <summary>
        /// 前 count 条（count 小于1为全部）
        /// </summary>
        public static IList<T> GetAllList(int count = 0, Expression<Func<T, bool>> linqWhere = null, Expression<Func<T, object>> linqOrder = null, bool isDesc = false)
        {
            // count goes to Query, where a value below 1 means no limit.
            return Query(ReadAll(), linqWhere, ToOrder(linqOrder, isDesc), count);
        }

        /// <summary>
        /// 前 count 条（count 小于1为全部），多字段排序
        /// </summary>
        public static IList<T> GetAllList(int count, Expression<Func<T, bool>> linqWhere, Dictionary<Expression<Func<T, object>>, bool> linqOrder)
        {
            return Query(ReadAll(), linqWhere, linqOrder, count);
        }

        /// <summary>
        /// 符合条件的条数
        /// </summary>
        public static long GetCount(Expression<Func<T, bool>> linqWhere = null)
        {
            // Every matching row is loaded into a list just to read its Count.
            return Query(ReadAll(), linqWhere, null).Count;
        }

        /// <summary>
        /// 按 key 分组后选出每组的结果
        /// </summary>
        public static IList<TSelect> GetDistinctEntity<TKey, TSelect>(Expression<Func<T, TKey>> key, Expression<Func<T, bool>> where, Expression<Func<IGrouping<TKey, T>, TSelect>> select)
        {
            // Grouping and selection run in memory on the compiled delegates. A null where keeps
            // every row. Groups come out in the order their keys first appear in the filtered
            // rows.
            return Query(ReadAll(), where, null).GroupBy(key.Compile()).Select(select.Compile()).ToList();
        }

        /// <summary>
        /// key 不同值的个数
        /// </summary>
        public static long GetDistinctCount<TKey>(Expression<Func<T, TKey>> key, Expression<Func<T, bool>> where = null)
        {
            // Distinct uses the default equality of TKey, so reference-type keys without value
            // equality count each instance separately.
            return Query(ReadAll(), where, null).Select(key.Compile()).Distinct().LongCount();
        }

        /// <summary>
        /// 在内存中执行条件、排序（字典按加入顺序，值 true 为倒序）与前 count 条（count 小于1为全部）
        /// </summary>
        public static IList<T> Query(IEnumerable<T> rows, Expression<Func<T, bool>> linqWhere, Dictionary<Expression<Func<T, object>>, bool> linqOrder, int count = 0)
        {
            // A null condition keeps every row.
            if (linqWhere != null)
            {
                rows = rows.Where(linqWhere.Compile());
            }
            if (linqOrder != null && linqOrder.Count > 0)
            {
                // ordered stays null until the first entry. The first entry uses OrderBy and later
                // entries use ThenBy, so earlier entries take precedence. Example: { Sort: false,
                // ID: true } sorts by Sort ascending, then by ID descending within equal Sort
                // values.
                IOrderedEnumerable<T> ordered = null;
                foreach (var item in linqOrder)
                {
                    // Keys are compared as object, so the values from one expression must be
                    // mutually comparable at run time.
                    Func<T, object> key = item.Key.Compile();
                    if (ordered == null)
                    {
                        ordered = item.Value ? rows.OrderByDescending(key) : rows.OrderBy(key);
                    }
                    else
                    {
                        ordered = item.Value ? ordered.ThenByDescending(key) : ordered.ThenBy(key);
                    }
                }
                // The sort is lazy and runs only when ToList materializes the rows.
                rows = ordered;
            }
            if (count > 0)
            {
                // Take runs after the sort, so count selects the top rows of the sorted order.
                rows = rows.Take(count);
            }
            return rows.ToList();
        }

        private static Dictionary<Expression<Func<T, object>>, bool> ToOrder(Expression<Func<T, object>> linqOrder, bool isDesc)
        {
            // A null order yields null so Query skips sorting. isDesc is ignored in that case.
            return linqOrder == null ? null : new Dictionary<Expression<Func<T, object>>, bool> { { linqOrder, isDesc } };
        }

        private static List<T> ReadAll()
        {
            // Each call opens a new connection and reads every row. GetTable throws if no service
            // describes T.
            return MySystemDataServiceInit.GetTable(typeof(T)).ReadAll<T>();
        }
    }
}
