using SBO.DataAccess;

namespace Module.Model
{
    /// <summary>
    /// A record of the add-on's configuration table.
    /// </summary>
    [Table(Tables.Config.Uid)]
    public class Configuration
    {
        public string Code { get; set; }

        [Field(Tables.Config.Fields.ProcedureVersion)]
        public int ProcedureVersion { get; set; }
    }
}
