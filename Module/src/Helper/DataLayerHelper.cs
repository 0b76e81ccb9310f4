using SBO.AddonLogic;
using SBO.DataAccess;

namespace Module.Helper
{
    internal static class DataLayerHelper
    {
        /// <summary>
        /// The data layer on the company database the add-on is connected to.
        /// </summary>
        public static DataLayerInstance GetBestPossibleDataLayerInstance()
        {
            return new DataLayerInstance(Addon.DatabaseFile);
        }
    }
}
