using System;
using System.Collections.Generic;
using System.Data.Common;
using Npgsql;

namespace ToolControl.Database
{
    public static class DalFactory
    {
        /// <summary>
        /// The setting that holds the connection string of the database this process works with.
        /// </summary>
        public const string CONNECTION_STRING_SETTING = "TOOLCONTROL_DB";

        /// <summary>
        /// The setting's value; unset, the database toolcontrol on this machine.
        /// </summary>
        public static string ConfiguredConnectionString =>
            Environment.GetEnvironmentVariable(CONNECTION_STRING_SETTING)
            ?? "Host=localhost;Database=toolcontrol;Username=toolcontrol;Password=toolcontrol";

        public static DbConnection GetDbConnection(string connectionString) => new NpgsqlConnection(connectionString);

        /// <summary>
        /// Runs the query with the values bound to @p0, @p1, ... and maps each row.
        /// </summary>
        internal static List<T> ReadAll<T>(this DbConnection conn, Func<DbDataReader, T> map, string sql, params object[] values)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    var parameter = command.CreateParameter();
                    parameter.ParameterName = "p" + i;
                    parameter.Value = values[i];
                    command.Parameters.Add(parameter);
                }

                var rows = new List<T>();
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        rows.Add(map(reader));
                return rows;
            }
        }
    }
}
