// Stand-in for the add-on framework's add-on state (namespaces SBO and SBO.AddonLogic), which no
// registry serves. The host that starts the add-on connects it to a company with Addon.Connect.

namespace SBO
{
    /// <summary>
    /// The add-on's own data on this machine.
    /// </summary>
    public class AddonData
    {
        private readonly string userFolder;

        public AddonData(string userFolder)
        {
            this.userFolder = userFolder;
        }

        public string GetUserFolder()
        {
            return userFolder;
        }
    }
}

namespace SBO.AddonLogic
{
    /// <summary>
    /// The company the add-on runs on, as the host sets it when it connects the add-on.
    /// </summary>
    public static class Addon
    {
        /// <summary>
        /// The company's schema name.
        /// </summary>
        public static string CurrentDatabaseName { get; private set; }

        public static AddonData AddonData { get; private set; }

        /// <summary>
        /// The SQLite file that stands in for the company's SAP HANA database.
        /// </summary>
        public static string DatabaseFile { get; private set; }

        public static void Connect(string databaseFile, string databaseName, string userFolder)
        {
            DatabaseFile = databaseFile;
            CurrentDatabaseName = databaseName;
            AddonData = new AddonData(userFolder);
        }
    }
}
