// Stand-in for the add-on framework's data access (SBO.DataAccess), which no registry serves, and
// for the company's SAP HANA database, which can't be had here: DataLayerInstance hands on to
// SQLite in the file that the host connected the add-on to. HANA's procedure catalog is the table
// PROCEDURES of that file, attached a second time as schema SYS so that SYS.PROCEDURES reads it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SBO.AddonLogic;

namespace SBO.DataAccess
{
    public enum QueryParsingOptions
    {
        IgnoreQuotes
    }

    /// <summary>
    /// Maps a class to the user table "@" + uid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string uid)
        {
            Uid = uid;
        }

        public string Uid { get; }
    }

    /// <summary>
    /// Maps a property to the user field "U_" + name; a property without it maps to the column of
    /// its own name, such as Code.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FieldAttribute : Attribute
    {
        public FieldAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class SqlBuilder
    {
        private readonly StringBuilder text = new StringBuilder();

        /// <summary>
        /// Adds the text as a line of its own.
        /// </summary>
        public void AppendFormat(string line)
        {
            text.AppendLine(line);
        }

        public override string ToString()
        {
            return text.ToString();
        }
    }

    public interface IDataLayerInstance
    {
        void ExecuteCommand(string sql, QueryParsingOptions options);

        string GetValueAsString(string sql, QueryParsingOptions options);
    }

    public class ObjectList<T> : List<T>
    {
        public T FirstOrDefault(Predicate<T> match)
        {
            return Find(match);
        }
    }

    public class UserTable
    {
        private readonly DataLayerInstance instance;

        public UserTable(DataLayerInstance instance)
        {
            this.instance = instance;
        }

        /// <summary>
        /// Writes every mapped property of the record to its row, found by its Code.
        /// </summary>
        public void UpdateRecord<T>(T record)
        {
            using (var connection = instance.Open())
            {
                var command = connection.CreateCommand();
                var columns = new List<string>();
                foreach (var property in typeof(T).GetProperties())
                {
                    columns.Add("\"" + DataLayerInstance.ColumnName(property) + "\" = $" + property.Name);
                    command.Parameters.AddWithValue("$" + property.Name, property.GetValue(record));
                }

                command.CommandText = "UPDATE " + DataLayerInstance.TableName(typeof(T)) + " SET " +
                    string.Join(", ", columns) + " WHERE \"Code\" = $Code";
                command.ExecuteNonQuery();
            }
        }
    }

    public class DataLayerInstance : IDataLayerInstance
    {
        /// <summary>
        /// SAP's standard post-transaction procedure, as every new company database holds it.
        /// </summary>
        private const string StandardPostTransactionNotice = @"CREATE PROCEDURE SBO_SP_PostTransactionNotice
(
    in object_type nvarchar(30),
    in transaction_type nchar(1),
    in num_of_cols_in_key int,
    in list_of_key_cols_tab_del nvarchar(255),
    in list_of_cols_val_tab_del nvarchar(255)
)
LANGUAGE SQLSCRIPT
AS
-- Return values
error int;
error_message nvarchar(200);
begin

error := 0;
error_message := N'Ok';

-- Select the return values
select :error, :error_message FROM dummy;

end;";

        private static readonly Regex ProcedureStatement = new Regex(
            @"^\s*(CREATE|DROP)\s+PROCEDURE\s+""?(\w+)",
            RegexOptions.IgnoreCase);

        private readonly string databaseFile;

        public DataLayerInstance(string databaseFile)
        {
            this.databaseFile = databaseFile;
            UserTable = new UserTable(this);
        }

        public UserTable UserTable { get; }

        /// <summary>
        /// Runs CREATE PROCEDURE and DROP PROCEDURE on the catalog as HANA does, with HANA's error
        /// texts; any other SQL runs on SQLite as given.
        /// </summary>
        public void ExecuteCommand(string sql, QueryParsingOptions options)
        {
            using (var connection = Open())
            {
                var match = ProcedureStatement.Match(sql);
                if (!match.Success)
                {
                    Command(connection, sql).ExecuteNonQuery();
                    return;
                }

                var name = match.Groups[2].Value.ToUpperInvariant();
                var create = match.Groups[1].Value.Equals("CREATE", StringComparison.OrdinalIgnoreCase);
                var command = Command(
                    connection,
                    "SELECT count(*) FROM PROCEDURES WHERE SCHEMA_NAME = $schema AND PROCEDURE_NAME = $name",
                    name);
                var exists = (long)command.ExecuteScalar() > 0;
                if (create && exists)
                {
                    throw new InvalidOperationException("cannot use duplicate name of function or procedure: " + name);
                }

                if (!create && !exists)
                {
                    throw new InvalidOperationException("invalid name of function or procedure: " + name);
                }

                command.CommandText = create
                    ? "INSERT INTO PROCEDURES VALUES ($schema, $name, $definition)"
                    : "DELETE FROM PROCEDURES WHERE SCHEMA_NAME = $schema AND PROCEDURE_NAME = $name";
                command.Parameters.AddWithValue("$definition", sql);
                command.ExecuteNonQuery();
            }
        }

        public string GetValueAsString(string sql, QueryParsingOptions options)
        {
            using (var connection = Open())
            {
                return Convert.ToString(Command(connection, sql).ExecuteScalar());
            }
        }

        /// <summary>
        /// Reads every row of the user table that T is mapped to.
        /// </summary>
        public ObjectList<T> ObjectGenerator<T>() where T : new()
        {
            var result = new ObjectList<T>();
            using (var connection = Open())
            using (var reader = Command(connection, "SELECT * FROM " + TableName(typeof(T))).ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = new T();
                    foreach (var property in typeof(T).GetProperties())
                    {
                        var value = reader[ColumnName(property)];
                        if (value != DBNull.Value)
                        {
                            property.SetValue(item, Convert.ChangeType(value, property.PropertyType));
                        }
                    }

                    result.Add(item);
                }
            }

            return result;
        }

        internal static string TableName(Type type)
        {
            return "\"@" + type.GetCustomAttribute<TableAttribute>().Uid + "\"";
        }

        internal static string ColumnName(PropertyInfo property)
        {
            var field = property.GetCustomAttribute<FieldAttribute>();
            return field == null ? property.Name : "U_" + field.Name;
        }

        /// <summary>
        /// Opens the company file, gives a company schema that has no procedure yet SAP's standard
        /// one, and attaches the catalog as SYS. Connections are not pooled, since a pooled one
        /// would keep SYS attached and the next ATTACH would fail.
        /// </summary>
        internal SqliteConnection Open()
        {
            var builder = new SqliteConnectionStringBuilder { DataSource = databaseFile, Pooling = false };
            var connection = new SqliteConnection(builder.ToString());
            connection.Open();
            var command = Command(
                connection,
                "CREATE TABLE IF NOT EXISTS PROCEDURES (SCHEMA_NAME TEXT, PROCEDURE_NAME TEXT, DEFINITION TEXT);" +
                "INSERT INTO PROCEDURES SELECT $schema, 'SBO_SP_POSTTRANSACTIONNOTICE', $definition " +
                "WHERE NOT EXISTS (SELECT 1 FROM PROCEDURES WHERE SCHEMA_NAME = $schema);" +
                "ATTACH DATABASE $file AS SYS;");
            command.Parameters.AddWithValue("$definition", StandardPostTransactionNotice);
            command.Parameters.AddWithValue("$file", databaseFile);
            command.ExecuteNonQuery();
            return connection;
        }

        /// <summary>
        /// A command with the catalog's parameters: $schema, the company's schema, and $name.
        /// </summary>
        private static SqliteCommand Command(SqliteConnection connection, string sql, string name = null)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            command.Parameters.AddWithValue("$schema", Addon.CurrentDatabaseName);
            command.Parameters.AddWithValue("$name", (object)name ?? DBNull.Value);
            return command;
        }
    }
}
