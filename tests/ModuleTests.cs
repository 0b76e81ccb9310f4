using System;
using System.IO;
using Microsoft.Data.Sqlite;
using Module;
using SBO.AddonLogic;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the module on a company database of its own in a temporary folder.
    /// </summary>
    public class ModuleTests : IDisposable
    {
        private const string Sap = "SBO_SP_POSTTRANSACTIONNOTICE";
        private const string Boy = "BOY_SP_CLOUD_POSTTRANSACTIONNOTICE";
        private const string ClosingSelect = "select :error, :error_message FROM dummy;";
        private const string SapProcedure = "CREATE PROCEDURE SBO_SP_PostTransactionNotice\n(\n    in object_type nvarchar(30)\n)\n" +
            "AS\nbegin\n-- Select the return values\n" + ClosingSelect + "\nend;";

        private readonly string folder = Directory.CreateTempSubdirectory().FullName;
        private readonly SqliteConnection connection;

        public ModuleTests()
        {
            Addon.Connect(Path.Combine(folder, "company.db"), "SBODEMO", Path.Combine(folder, "user"));
            connection = new SqliteConnection("Data Source=" + Addon.DatabaseFile + ";Pooling=False");
            connection.Open();
            Query("CREATE TABLE \"@BOY_CLOUD_CONFIG\" (\"Code\" TEXT, \"Name\" TEXT, \"U_PRODVERSION\" INTEGER);" +
                "CREATE TABLE PROCEDURES (SCHEMA_NAME TEXT, PROCEDURE_NAME TEXT, DEFINITION TEXT)");
        }

        private string BackupFile => Addon.AddonData.GetUserFolder() + @"\Procedure_backup.txt";

        public void Dispose()
        {
            connection.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FirstStartInstallsAndHooksProcedureAndSecondStartChangesNothing()
        {
            SetVersion(0);
            AddProcedure(Sap, SapProcedure);

            Startup.Run();

            var patched = Definition(Sap);
            var call = patched.IndexOf(Resource.SBO_SP_POSTTRANSACTIONNOTICE_MODIFICATION);
            Assert.Equal(Resource.BOY_SP_CLOUD_POSTTRANSACTIONNOTICE, Definition(Boy));
            Assert.Equal(call, patched.LastIndexOf(Resource.SBO_SP_POSTTRANSACTIONNOTICE_MODIFICATION));
            Assert.InRange(call, 0, patched.IndexOf(ClosingSelect));
            Assert.Equal(SapProcedure + Environment.NewLine, File.ReadAllText(BackupFile));
            Assert.Equal("15", Version());

            Startup.Run();

            Assert.Equal(patched, Definition(Sap));
            Assert.Equal(Resource.BOY_SP_CLOUD_POSTTRANSACTIONNOTICE, Definition(Boy));
            Assert.Equal(SapProcedure + Environment.NewLine, File.ReadAllText(BackupFile));
        }

        [Fact]
        public void StartWithoutSetupRecordChangesNothing()
        {
            AddProcedure(Sap, SapProcedure);

            Startup.Run();

            Assert.Equal(SapProcedure, Definition(Sap));
            Assert.Equal(string.Empty, Definition(Boy));
            Assert.False(File.Exists(BackupFile));
            Assert.Equal(string.Empty, Version());
        }

        [Fact]
        public void StartOnHookedProcedureReplacesOnlyTheAddonProcedure()
        {
            var hooked = SapProcedure.Replace(
                ClosingSelect,
                Resource.SBO_SP_POSTTRANSACTIONNOTICE_MODIFICATION + "\n" + ClosingSelect);
            SetVersion(14);
            AddProcedure(Sap, hooked);
            AddProcedure(Boy, "CREATE PROCEDURE BOY_SP_CLOUD_POSTTRANSACTIONNOTICE AS begin end;");

            Startup.Run();

            Assert.Equal(Resource.BOY_SP_CLOUD_POSTTRANSACTIONNOTICE, Definition(Boy));
            Assert.Equal(hooked, Definition(Sap));
            Assert.False(File.Exists(BackupFile));
            Assert.Equal("15", Version());
        }

        private void SetVersion(int version)
        {
            Query("INSERT INTO \"@BOY_CLOUD_CONFIG\" VALUES ($0, $0, $1)", "Setup", version);
        }

        private void AddProcedure(string name, string definition)
        {
            Query("INSERT INTO PROCEDURES VALUES ($0, $1, $2)", Addon.CurrentDatabaseName, name, definition);
        }

        private string Definition(string name)
        {
            return Query(
                "SELECT DEFINITION FROM PROCEDURES WHERE SCHEMA_NAME = $0 AND PROCEDURE_NAME = $1",
                Addon.CurrentDatabaseName,
                name);
        }

        private string Version()
        {
            return Query("SELECT \"U_PRODVERSION\" FROM \"@BOY_CLOUD_CONFIG\" WHERE \"Code\" = $0", "Setup");
        }

        private string Query(string sql, params object[] values)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (var i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("$" + i, values[i]);
            }

            return Convert.ToString(command.ExecuteScalar());
        }
    }
}
