/*
 * Builds the SQLite schema from the services' Entity Framework model descriptions, and hands out
 * per-entity table maps and connections. On first use, BuildTables finds every concrete type in
 * this assembly that derives from MySystemDataServiceBase<T>. It lets each one describe its entity
 * on one shared DbModelBuilder and builds the model with SQL Server store types. It then turns
 * each entity set's columns, keys, defaults and index annotations into CREATE TABLE and CREATE
 * INDEX statements. The result is cached in a Lazy dictionary keyed by entity type, which GetTable
 * and Init read. Because of IF NOT EXISTS, Init leaves existing tables untouched and adds no new
 * columns to them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.Annotations;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace Lanravia.MySystemData
{
    /// <summary>
    /// 数据层初始化：由各数据服务的 ModelCreating 得到表结构，在 SQLite 数据库中建表和索引
    /// </summary>
    public static class MySystemDataServiceInit
    {
        /// <summary>
        /// Namespace prefix under which custom annotations appear in the built model's property
        /// metadata. "DefaultValue" and "Index" are appended to it to find them.
        /// </summary>
        private const string Annotation = "http://schemas.microsoft.com/ado/2013/11/edm/customannotation:";
        /// <summary>
        /// Lazy's default mode builds the map once, on first access, even under concurrent callers.
        /// If BuildTables throws, that exception is cached and rethrown on every later access.
        /// </summary>
        private static readonly Lazy<Dictionary<Type, MySystemTable>> tables = new Lazy<Dictionary<Type, MySystemTable>>(BuildTables);

        /// <summary>
        /// 创建缺少的表和索引
        /// </summary>
        public static void Init()
        {
            // SQLite creates the database file but not missing folders, so the folder is created
            // first. CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(WebConfigManager.GetConfigByCache().DatabasePath)));
            using (SqliteConnection conn = Open())
            {
                // Each table contributes its CREATE TABLE before its indexes, so the table exists
                // when its indexes are created.
                foreach (string sql in tables.Value.Values.SelectMany(t => t.CreateSql))
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        // Nothing runs in a transaction. A failing statement throws, stops the
                        // rest, and leaves the earlier statements applied.
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        internal static MySystemTable GetTable(Type type)
        {
            // Throws KeyNotFoundException for a type that no data service describes.
            return tables.Value[type];
        }

        internal static SqliteConnection Open()
        {
            // Each call opens a new connection, and the caller must dispose it.
            var conn = new SqliteConnection("Data Source=" + WebConfigManager.GetConfigByCache().DatabasePath);
            conn.Open();
            return conn;
        }

        private static Dictionary<Type, MySystemTable> BuildTables()
        {
            // One builder is shared by all services, so a single model covers every entity.
            var builder = new DbModelBuilder();
            var entityTypes = new List<Type>();
            foreach (Type type in typeof(MySystemDataServiceInit).Assembly.GetTypes().Where(t => !t.IsAbstract))
            {
                Type entityType = GetEntityType(type);
                if (entityType != null)
                {
                    // Requires a public parameterless constructor and a public ModelCreating
                    // method that takes the builder.
                    type.GetMethod("ModelCreating").Invoke(Activator.CreateInstance(type), new object[] { builder });
                    entityTypes.Add(entityType);
                }
            }
            // SQL Server provider info only fixes the store type names in the metadata.
            // GetAffinity maps those names to SQLite types.
            DbModel model = builder.Build(new DbProviderInfo("System.Data.SqlClient", "2008"));
            var result = new Dictionary<Type, MySystemTable>();
            foreach (EntitySet set in model.StoreModel.Container.EntitySets)
            {
                // Entity sets are matched to types by simple class name, taking the first
                // registered type with that name. First throws if none matches.
                Type entityType = entityTypes.First(t => t.Name == set.ElementType.Name);
                var table = new MySystemTable { Name = set.Table };
                var definitions = new List<string>();
                var indexes = new List<(string Name, IndexAttribute Index, string Column)>();
                foreach (EdmProperty p in set.ElementType.Properties)
                {
                    var column = new MySystemColumn { Name = p.Name, Property = entityType.GetProperty(p.Name) };
                    table.Columns.Add(column);
                    // Columns follow the model's property order, which later sets the @p numbering
                    // in MySystemTable.
                    string definition = MySystemTable.Quote(p.Name) + " " + GetAffinity(p);
                    if (set.ElementType.KeyProperties.Contains(p))
                    {
                        table.Key = column;
                        // SQLite allows AUTOINCREMENT only on an INTEGER PRIMARY KEY, so identity
                        // keys must map to an integer type.
                        definition += p.IsStoreGeneratedIdentity ? " PRIMARY KEY AUTOINCREMENT" : " PRIMARY KEY NOT NULL";
                    }
                    else
                    {
                        // Nullability and defaults apply only to non-key columns.
                        definition += p.Nullable ? "" : " NOT NULL";
                        MetadataProperty defaultValue = p.MetadataProperties.FirstOrDefault(m => m.Name == Annotation + "DefaultValue");
                        if (defaultValue != null)
                        {
                            // Example: HasDefaultValue(true) gives "DEFAULT 1", and
                            // ColumnType_DateTime gives its raw SQL after DEFAULT.
                            definition += " DEFAULT " + GetDefaultSql(defaultValue.Value);
                        }
                    }
                    definitions.Add(definition);
                    foreach (MetadataProperty index in p.MetadataProperties.Where(m => m.Name == Annotation + "Index"))
                    {
                        // An index without a name is named "IX_" plus the column. Each entry keeps
                        // the name, the attribute and the column.
                        indexes.AddRange(((IndexAnnotation)index.Value).Indexes.Select(a => (string.IsNullOrEmpty(a.Name) ? "IX_" + p.Name : a.Name, a, p.Name)));
                    }
                }
                table.CreateSql.Add("CREATE TABLE IF NOT EXISTS " + MySystemTable.Quote(table.Name) + " (" + string.Join(", ", definitions) + ")");
                // Attributes that share a name across columns merge into one multi-column index,
                // with columns ordered by Order. The index is UNIQUE if any member is unique. The
                // name is prefixed with the table name because SQLite index names must be unique
                // across the whole database.
                foreach (var index in indexes.GroupBy(i => i.Name))
                {
                    table.CreateSql.Add("CREATE " + (index.Any(i => i.Index.IsUnique) ? "UNIQUE " : "") + "INDEX IF NOT EXISTS "
                        + MySystemTable.Quote(table.Name + "_" + index.Key) + " ON " + MySystemTable.Quote(table.Name)
                        + " (" + string.Join(", ", index.OrderBy(i => i.Index.Order).Select(i => MySystemTable.Quote(i.Column))) + ")");
                }
                // Keyed by entity type, not by service type, matching the typeof(T) lookup in
                // GetTable.
                result[entityType] = table;
            }
            return result;
        }

        private static Type GetEntityType(Type type)
        {
            // Walks the whole base chain, so services that derive through intermediate classes are
            // found too.
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(MySystemDataServiceBase<>))
                {
                    return t.GetGenericArguments()[0];
                }
            }
            // null marks a type that is not a data service, and BuildTables skips it.
            return null;
        }

        /// <summary>
        /// SQL Server 存储类型 → SQLite 类型亲和性（有长度的文本写为 VARCHAR(n)，亲和性仍为 TEXT）
        /// </summary>
        private static string GetAffinity(EdmProperty p)
        {
            // Works on the SQL Server store type name. Examples: "bigint" and "bit" become
            // INTEGER, "varbinary" becomes BLOB, and "datetime" falls through to TEXT.
            string type = p.TypeName.ToLowerInvariant();
            if (type.Contains("int") || type == "bit")
            {
                return "INTEGER";
            }
            if (type == "float" || type == "real")
            {
                return "REAL";
            }
            if (type == "decimal" || type == "numeric" || type.Contains("money"))
            {
                return "NUMERIC";
            }
            if (type.Contains("binary") || type == "image")
            {
                return "BLOB";
            }
            // Only bounded char types keep a length. Example: nvarchar with MaxLength 50 becomes
            // VARCHAR(50), while nvarchar(max) becomes TEXT.
            return type.Contains("char") && !type.EndsWith("(max)") && p.MaxLength.HasValue ? "VARCHAR(" + p.MaxLength + ")" : "TEXT";
        }

        /// <summary>
        /// Produces the literal placed after DEFAULT in CREATE TABLE.
        /// </summary>
        private static string GetDefaultSql(object value)
        {
            switch (value)
            {
                case ColumnDefault d:
                    return d.Sql;
                case bool b:
                    return b ? "1" : "0";
                case System.Enum e:
                    // Enums are written as their numeric value, matching how MySystemColumn stores
                    // them.
                    return Convert.ToInt64(e).ToString(CultureInfo.InvariantCulture);
                case string s:
                    // Single quotes are doubled. Example: it's becomes 'it''s'.
                    return "'" + s.Replace("'", "''") + "'";
                default:
                    // Invariant culture keeps '.' as the decimal separator whatever the server
                    // locale.
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
