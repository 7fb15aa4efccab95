/*
 * Writes entities to SQLite using the SQL text and column bindings from each type's table
 * metadata. Each operation opens a connection and runs all its rows through one command inside one
 * transaction, committing after the last row. A SqliteException skips the commit, so disposing the
 * transaction rolls the work back and the method returns false. Single-row methods wrap the model
 * in a one-element array and reuse the list code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Data.Sqlite;

namespace Lanravia.MySystemData
{
    /// <summary>
    /// 写入上下文：插入、更新、删除，列表形式在一个事务中执行
    /// </summary>
    public class MySystemDataContext
    {
        /// <summary>
        /// 插入（不写主键），成功后把新的自增ID写回模型
        /// </summary>
        public bool InsertEntity<T>(T model)
        {
            return InsertListEntity<T>(new[] { model });
        }

        /// <summary>
        /// 批量插入，失败（如唯一索引冲突）时全部回滚并返回 false
        /// </summary>
        public bool InsertListEntity<T>(IList<T> list)
        {
            MySystemTable table = MySystemDataServiceInit.GetTable(typeof(T));
            return Run(table.InsertSql, cmd =>
            {
                foreach (T model in list)
                {
                    table.BindValues(cmd, model);
                    // The value returned by the insert SQL is stored in the key property;
                    // PermissionsLogManager.Insert reads the new ID from it.
                    table.Key.SetValue(model, cmd.ExecuteScalar());
                }
                return true;
            });
        }

        /// <summary>
        /// 按主键更新所有列，有行被修改时返回 true
        /// </summary>
        public bool UpdateEntity<T>(T model)
        {
            return UpdateListEntity<T>(new[] { model });
        }

        /// <summary>
        /// 批量更新，每一行都被修改时返回 true
        /// </summary>
        public bool UpdateListEntity<T>(IList<T> list)
        {
            MySystemTable table = MySystemDataServiceInit.GetTable(typeof(T));
            return Run(table.UpdateSql, cmd =>
            {
                // Starts true and ANDs in each row's outcome, so one row that matches no key makes
                // the result false even though the other rows are updated and committed. An empty
                // list returns true.
                bool changed = true;
                foreach (T model in list)
                {
                    table.BindValues(cmd, model);
                    cmd.Parameters.AddWithValue("@key", table.Key.GetDbValue(model));
                    changed &= cmd.ExecuteNonQuery() > 0;
                }
                return changed;
            });
        }

        /// <summary>
        /// 删除符合条件的行（条件在内存中执行），执行无错误时返回 true
        /// </summary>
        public bool DeleteEntity<T>(Expression<Func<T, bool>> where) where T : class, new()
        {
            MySystemTable table = MySystemDataServiceInit.GetTable(typeof(T));
            // All rows are loaded and filtered in memory with the compiled predicate before the
            // transaction starts, so the predicate may call any C# method.
            List<object> keys = table.ReadAll<T>().Where(where.Compile()).Select(m => table.Key.GetDbValue(m)).ToList();
            return Run(table.DeleteSql, cmd =>
            {
                foreach (object key in keys)
                {
                    // Clearing the parameters for each row means each delete binds only its own
                    // key.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@key", key);
                    cmd.ExecuteNonQuery();
                }
                // Returns true even when no row matched or the key list was empty.
                return true;
            });
        }

        private static bool Run(string sql, Func<SqliteCommand, bool> action)
        {
            try
            {
                using (SqliteConnection conn = MySystemDataServiceInit.Open())
                using (SqliteTransaction tran = conn.BeginTransaction())
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    // Microsoft.Data.Sqlite requires the command to be given the pending
                    // transaction explicitly before it will execute on that connection.
                    cmd.Transaction = tran;
                    cmd.CommandText = sql;
                    bool result = action(cmd);
                    tran.Commit();
                    return result;
                }
            }
            catch (SqliteException)
            {
                return false;
            }
        }
    }
}
