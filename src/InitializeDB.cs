/*
 * Creates, when missing, one table per processing sheet, named after its friendly name, with
 * Location and Date as text and Value as real; existing tables and their rows are left as they
 * are.
 */
using Microsoft.Data.Sqlite;
using STR_ReadExcel;

namespace STR
{
    public class InitializeDB
    {
        public static void isDBReady()
        {
            using (SqliteConnection connection = new SqliteConnection(STRConfig.connectionString))
            {
                connection.Open();
                foreach (Sheets sheet in STRConfig.ProcessingSheets)
                {
                    SqliteCommand command = connection.CreateCommand();
                    command.CommandText = "CREATE TABLE IF NOT EXISTS \"" + sheet.FriendlyName + "\" (Location TEXT, Date TEXT, Value REAL)";
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
