// Part of the SQL Server stand-in (no SQL Server can be had here): one call of a stored
// procedure, by RPC or EXEC, with what it hands back.
using System.Data;

namespace SqlServer
{
    public class ProcedureCall
    {
        // Keys with '@', any case; NULL is null. OUTPUT parameters come with their input value.
        public Dictionary<string, object> Parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        // Result sets in order; a column's DataType gives its SQL Server type.
        public List<DataTable> Results = new List<DataTable>();
        // Values handed back for OUTPUT parameters, keys with '@'.
        public Dictionary<string, object> Outputs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public int ReturnValue;
    }
}
