using Module.Control;

namespace Module
{
    public static class Startup
    {
        /// <summary>
        /// Called by the add-on host when the add-on starts on a company.
        /// </summary>
        public static void Run()
        {
            SapHanaProcedureController.SetupStoredProcedure();
        }
    }
}
