// Stand-in for Microsoft.ApplicationBlocks.Data (not served here): runs a stored procedure
// with its values in their order.
using System;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    public sealed class SqlHelper
    {
        public static int ExecuteNonQuery(string connectionString, string spName, params object[] parameterValues)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // Binds values by position in EXEC text; the library first derives the declared
                // parameters.
                SqlCommand command = new SqlCommand("EXEC " + spName, connection);
                for (int i = 0; i < parameterValues.Length; i++)
                {
                    command.CommandText += (i == 0 ? " @p" : ", @p") + i;
                    command.Parameters.AddWithValue("@p" + i, parameterValues[i] ?? DBNull.Value);
                }
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }
    }
}
