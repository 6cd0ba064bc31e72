using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;

namespace POSMySQL.POSControl
{
    /// <summary>
    /// Database access for the back-office pages. Failures throw, and the pages catch them.
    /// </summary>
    public class CDBUtil
    {
        /// <summary>
        /// Opens a connection with the connection string "POS" of web.config.
        /// </summary>
        public MySqlConnection EstablishConnection()
        {
            MySqlConnection objCon = new MySqlConnection(ConfigurationManager.ConnectionStrings["POS"].ConnectionString);
            objCon.Open();
            return objCon;
        }

        /// <summary>
        /// Runs the query on the connection and returns its rows.
        /// </summary>
        public DataTable List(string sql, MySqlConnection objCon)
        {
            DataTable dt = new DataTable();
            new MySqlDataAdapter(sql, objCon).Fill(dt);
            return dt;
        }
    }
}
