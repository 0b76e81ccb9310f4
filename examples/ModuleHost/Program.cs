// Does the part of the SAP Business One client that starts the add-on, and no more: it connects
// the module to a stand-in company database and starts it, then prints what the start left there.
using System;
using Microsoft.Data.Sqlite;
using Module;
using SBO.AddonLogic;

namespace ModuleHost
{
    internal static class Program
    {
        /// <summary>
        /// Arguments: the company database file, the company (schema) name and the user folder.
        /// </summary>
        private static void Main(string[] args)
        {
            var configTable = "\"@" + Tables.Config.Uid + "\"";
            using (var connection = new SqliteConnection("Data Source=" + args[0]))
            {
                connection.Open();

                // A new company gets the configuration table that the add-on's install leaves.
                if (Run(connection, "SELECT count(*) FROM sqlite_master WHERE name = $name", "@" + Tables.Config.Uid) == "0")
                {
                    Run(connection, "CREATE TABLE " + configTable + " (\"Code\" TEXT PRIMARY KEY, \"Name\" TEXT, \"U_" +
                        Tables.Config.Fields.ProcedureVersion + "\" INTEGER)", null);
                    Run(connection, "INSERT INTO " + configTable + " VALUES ($name, $name, 0)", "Setup");
                }

                Addon.Connect(args[0], args[1], args[2]);
                Startup.Run();

                Console.WriteLine(Run(
                    connection,
                    "SELECT DEFINITION FROM PROCEDURES WHERE SCHEMA_NAME = $schema AND PROCEDURE_NAME = $name",
                    "SBO_SP_POSTTRANSACTIONNOTICE"));
                Console.WriteLine("Procedure version: " + Run(
                    connection,
                    "SELECT \"U_" + Tables.Config.Fields.ProcedureVersion + "\" FROM " + configTable + " WHERE \"Code\" = $name",
                    "Setup"));
            }
        }

        private static string Run(SqliteConnection connection, string sql, string name)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            command.Parameters.AddWithValue("$schema", Addon.CurrentDatabaseName ?? string.Empty);
            command.Parameters.AddWithValue("$name", name ?? string.Empty);
            return Convert.ToString(command.ExecuteScalar());
        }
    }
}
