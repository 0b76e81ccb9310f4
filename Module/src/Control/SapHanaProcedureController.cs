/*
 * Brings the database's stored procedures up to a fixed version, at most once per version step.
 * SetupStoredProcedure reads the "Setup" configuration record. When that record's stored version
 * is below the constant, it first recreates the BOY cloud procedure from a resource script. It
 * then splices the resource text SBO_SP_POSTTRANSACTIONNOTICE_MODIFICATION into the SAP
 * transaction-notice procedure and writes the new version back. The SAP procedure text comes from
 * SYS.PROCEDURES, is appended to a backup file, is rewritten as a string and is then executed as a
 * new definition.
 */
using System;
using System.IO;
using Module.Helper;
using SBO;
using SBO.AddonLogic;
using SBO.DataAccess;
using SBO.Logging;

namespace Module.Control
{
    internal static class SapHanaProcedureController
    {
        /// <summary>
        /// Target version. A record holding 14 triggers the update once; after that it holds 15 and
        /// later starts skip the update. Raising this number makes existing databases run the
        /// procedure steps again.
        /// </summary>
        private const int CurrentProcedureVersion = 15;

        public static void SetupStoredProcedure()
        {
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            var setup = dataLayer.ObjectGenerator<Model.Configuration>()
                .FirstOrDefault(x => x.Code == "Setup");

            // Without a "Setup" record nothing runs. The version is saved only after both
            // procedure steps return, so an exception from either leaves the old number and the
            // whole update is tried again on the next start.
            if (setup != null &&
                setup.ProcedureVersion < CurrentProcedureVersion)
            {
                // ELDERIX - Setup PPOS SP_POSTTRANSACTIONNOTICE
                CreateElderixProcedure(dataLayer);

                // SAP - Update PPOS procedures
                AddToSapProcedureIfNeeded(
                    dataLayer,
                    "SBO_SP_POSTTRANSACTIONNOTICE",
                    "BOY_SP_CLOUD_POSTTRANSACTIONNOTICE",
                    Resource.SBO_SP_POSTTRANSACTIONNOTICE_MODIFICATION,
                    Addon.CurrentDatabaseName);

                setup.ProcedureVersion = CurrentProcedureVersion;
                dataLayer.UserTable.UpdateRecord(setup);

                Log.WriteDefaultLogEntry("Updated BOY procedure for database: " + Addon.CurrentDatabaseName);
            }
        }

        /// <summary>
        /// Drops and then creates, so the resource script replaces whatever definition the database
        /// holds.
        /// </summary>
        private static void CreateElderixProcedure(DataLayerInstance dataLayer)
        {
            // Drop PPOS procedures
            try
            {
                // Any failure here is ignored, for example when the procedure does not exist yet
                // on a first install. The create below is not guarded, so its errors reach
                // SetupStoredProcedure.
                dataLayer.ExecuteCommand(
                    "DROP PROCEDURE BOY_SP_CLOUD_POSTTRANSACTIONNOTICE",
                    QueryParsingOptions.IgnoreQuotes);
            }
            catch
            {
            }

            dataLayer.ExecuteCommand(Resource.BOY_SP_CLOUD_POSTTRANSACTIONNOTICE, QueryParsingOptions.IgnoreQuotes);
        }

        private static void AddToSapProcedureIfNeeded(
            IDataLayerInstance instance,
            string sapProcedureName,
            string elderixProcedureName,
            string updateProcedureWith,
            string database)
        {
            var existingProcedureText = GetExistingProcedureText(
                instance,
                sapProcedureName,
                database);

            // If the BOY procedure name already appears in the SAP text, the procedure counts as
            // modified. This keeps repeated runs from inserting the section twice.
            if (!existingProcedureText.ToString().Contains(elderixProcedureName))
            {
                // Backup procedure
                BackupProcedure(existingProcedureText.ToString());

                // Create new procedure
                var procedureEnding = new SqlBuilder();
                procedureEnding.AppendFormat(updateProcedureWith);
                procedureEnding.AppendFormat(string.Empty);
                procedureEnding.AppendFormat("-- Select the return values");
                procedureEnding.AppendFormat("select :error, :error_message FROM dummy;");

                // The marker comment is removed and the final select is replaced by the new
                // ending, which adds the inserted text and then puts both lines back. The return
                // values therefore stay last. If the existing text lacks that exact select line,
                // only the marker comment is removed before the text is executed.
                var newSqlProcedure = existingProcedureText.ToString().
                    Replace("-- Select the return values", string.Empty).
                    Replace(
                        "select :error, :error_message FROM dummy;",
                        procedureEnding.ToString());

                try
                {
                    instance.ExecuteCommand(
                        newSqlProcedure,
                        QueryParsingOptions.IgnoreQuotes);
                }
                catch (Exception e)
                {
                    // Drop existing procedures has bug in it, so we have to use this as a temporary work around.
                    if (e.Message.Contains("cannot use duplicate name of function or procedure"))
                    {
                        // Drops the SAP procedure and runs the rewritten definition again. A
                        // failure on this second attempt is not caught.
                        instance.ExecuteCommand("DROP PROCEDURE " + sapProcedureName, QueryParsingOptions.IgnoreQuotes);
                        instance.ExecuteCommand(
                            newSqlProcedure,
                            QueryParsingOptions.IgnoreQuotes);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        private static SqlBuilder GetExistingProcedureText(
            IDataLayerInstance instance,
            string procedureName,
            string database)
        {
            // Both names are embedded in SQL string literals, so EscapeLiteral doubles their
            // quotes. Only the procedure name is upper-cased before matching; the schema name is
            // used as given.
            var sql = "SELECT DEFINITION FROM SYS.PROCEDURES WHERE " +
                "SCHEMA_NAME = '" + EscapeLiteral(database) + "' and " +
                "PROCEDURE_NAME = '" + EscapeLiteral(procedureName.ToUpperInvariant()) + "'";

            var procedureText = new SqlBuilder();
            procedureText.AppendFormat(instance.GetValueAsString(sql, QueryParsingOptions.IgnoreQuotes));
            return procedureText;
        }

        private static string EscapeLiteral(string value)
        {
            // Null becomes an empty string, and each single quote is doubled, so a'b becomes a''b.
            return (value ?? string.Empty).Replace("'", "''");
        }

        private static void BackupProcedure(string procedureText)
        {
            var path = Addon.AddonData.GetUserFolder() + @"\" + "Procedure_backup.txt";
            // Appends rather than overwrites, so every backup taken accumulates in this one file,
            // with no separator added here.
            File.AppendAllText(path, procedureText);
        }
    }
}
