/*
 * Holds one table's mapping, produced by MySystemDataServiceInit, and uses it to build SQL and
 * move values between models and SQLite. The insert and update statements number their parameters
 * @p0, @p1… in non-key column order, and BindValues binds values in that same order. Update and
 * delete also need @key, which the caller binds. ReadAll matches result columns to mapped columns
 * by name, ignoring case. MySystemColumn converts each value in both directions: enums and
 * booleans as 64-bit integers, and DateTime as invariant text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;

namespace Lanravia.MySystemData
{
    /// <summary>
    /// 一张表的映射：表名、列、主键与建表语句
    /// </summary>
    internal sealed class MySystemTable
    {
        public string Name;
        /// <summary>
        /// UpdateSql and DeleteSql read Key.Name, so Key must be set before they are used.
        /// </summary>
        public MySystemColumn Key;
        public List<MySystemColumn> Columns = new List<MySystemColumn>();
        public List<string> CreateSql = new List<string>();

        private List<MySystemColumn> Values
        {
            get { return Columns.Where(c => c != Key).ToList(); }
        }

        public string InsertSql
        {
            get
            {
                var values = Values;
                // last_insert_rowid returns the rowid inserted on this connection, so running this
                // as a scalar yields the new key. Example with Title and Sort: INSERT INTO "T"
                // ("Title", "Sort") VALUES (@p0, @p1); SELECT last_insert_rowid();
                return "INSERT INTO " + Quote(Name) + " (" + string.Join(", ", values.Select(c => Quote(c.Name))) + ") VALUES ("
                    + string.Join(", ", values.Select((c, i) => "@p" + i)) + "); SELECT last_insert_rowid();";
            }
        }

        public string UpdateSql
        {
            get
            {
                // Writes every non-key column. The caller must bind @key.
                return "UPDATE " + Quote(Name) + " SET " + string.Join(", ", Values.Select((c, i) => Quote(c.Name) + " = @p" + i))
                    + " WHERE " + Quote(Key.Name) + " = @key";
            }
        }

        public string DeleteSql
        {
            get { return "DELETE FROM " + Quote(Name) + " WHERE " + Quote(Key.Name) + " = @key"; }
        }

        /// <summary>
        /// 绑定除主键外所有列的值（@p0, @p1 ...）
        /// </summary>
        public void BindValues(SqliteCommand cmd, object model)
        {
            // Clearing lets one command be rebound per model. It also removes @key, so @key must
            // be added after this call.
            cmd.Parameters.Clear();
            var values = Values;
            for (int i = 0; i < values.Count; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i].GetDbValue(model));
            }
        }

        /// <summary>
        /// 读取全表，按列名写入新的模型
        /// </summary>
        public List<T> ReadAll<T>() where T : new()
        {
            var list = new List<T>();
            using (SqliteConnection conn = MySystemDataServiceInit.Open())
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                // SELECT * may return columns with no mapping. Those get a null entry below and
                // are skipped.
                cmd.CommandText = "SELECT * FROM " + Quote(Name);
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    // Columns are matched once per query rather than once per row.
                    MySystemColumn[] columns = Enumerable.Range(0, reader.FieldCount)
                        .Select(i => Columns.FirstOrDefault(c => string.Equals(c.Name, reader.GetName(i), StringComparison.OrdinalIgnoreCase)))
                        .ToArray();
                    while (reader.Read())
                    {
                        // Properties with no matching column keep the values the model's
                        // constructor gave them.
                        T model = new T();
                        for (int i = 0; i < columns.Length; i++)
                        {
                            columns[i]?.SetValue(model, reader.GetValue(i));
                        }
                        list.Add(model);
                    }
                }
            }
            return list;
        }

        public static string Quote(string name)
        {
            // Embedded quotes are doubled. Example: a"b becomes "a""b".
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }

    /// <summary>
    /// 一列的映射：枚举与布尔存为整数，时间存为文本
    /// </summary>
    internal sealed class MySystemColumn
    {
        /// <summary>
        /// Fixed invariant format with seven fraction digits, so stored text sorts chronologically.
        /// DateTime.Kind is not stored.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.fffffff";

        public string Name;
        public PropertyInfo Property;

        public object GetDbValue(object model)
        {
            object value = Property.GetValue(model);
            switch (value)
            {
                case null:
                    return DBNull.Value;
                case System.Enum e:
                    return Convert.ToInt64(e);
                case bool b:
                    // Stored as long 1 or 0. Reading treats any non-zero value as true.
                    return b ? 1L : 0L;
                case DateTime t:
                    return t.ToString(DateFormat, CultureInfo.InvariantCulture);
                default:
                    return value;
            }
        }

        public void SetValue(object model, object dbValue)
        {
            // Nullable properties convert to their underlying type. A database NULL leaves the
            // value null.
            Type type = Nullable.GetUnderlyingType(Property.PropertyType) ?? Property.PropertyType;
            object value = null;
            if (dbValue != null && !(dbValue is DBNull))
            {
                if (type.IsEnum)
                {
                    // Enum.ToObject does not validate, so a stored number with no matching member
                    // becomes an undefined enum value without error.
                    value = System.Enum.ToObject(type, Convert.ToInt64(dbValue));
                }
                else if (type == typeof(bool))
                {
                    value = Convert.ToInt64(dbValue) != 0;
                }
                else if (type == typeof(DateTime))
                {
                    // Also parses SQLite's datetime('now','localtime') default, which has no
                    // fraction digits.
                    value = DateTime.Parse(Convert.ToString(dbValue, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                }
                else
                {
                    // Covers numeric narrowing, such as SQLite's long into an int property. A
                    // value out of range throws OverflowException.
                    value = Convert.ChangeType(dbValue, type, CultureInfo.InvariantCulture);
                }
            }
            Property.SetValue(model, value);
        }
    }
}
