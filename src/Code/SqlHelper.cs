using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

namespace ZoomLa.BLL
{
    /// <summary>Runs SQL on the site's SQLite database; values go in as @p0, @p1, ...</summary>
    public static class SqlHelper
    {
        private static SqliteCommand Command(string sql, object[] values)
        {
            var conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["Connection"].ConnectionString);
            conn.Open();
            var cmd = new SqliteCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            return cmd;
        }

        public static DataTable ExecuteTable(string sql, params object[] values)
        {
            using (SqliteCommand cmd = Command(sql, values))
            using (cmd.Connection)
            {
                var dt = new DataTable();
                new SqliteDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        /// <summary>The first row that the query returns, or null.</summary>
        public static DataRow FirstRow(string sql, params object[] values)
        {
            DataTable dt = ExecuteTable(sql, values);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>Runs a statement and returns how many rows it changed.</summary>
        public static int ExecuteNonQuery(string sql, params object[] values)
        {
            using (SqliteCommand cmd = Command(sql, values))
            using (cmd.Connection)
            {
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
