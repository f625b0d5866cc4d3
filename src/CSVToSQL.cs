/*
 * Loads each processing sheet's CSV file from the working folder into the database table of the
 * same name, one transaction per sheet, then deletes the file. Sheets with no CSV are skipped. It
 * reads the files that STRProc.ProcessEachSegmentByFile appends to and expects the tables that
 * InitializeDB.isDBReady creates.
 */
using Microsoft.Data.Sqlite;
using Microsoft.VisualBasic.FileIO;
using STR_ReadExcel;
using System;
using System.Globalization;
using System.IO;

namespace STR
{
    public class CSVToSQL
    {
        public static void PushCSVToDB()
        {
            foreach (Sheets sheet in STRConfig.ProcessingSheets)
            {
                string csvFile = sheet.FriendlyName + ".csv";
                if (!File.Exists(csvFile))
                {
                    continue;
                }
                int count = 0;
                using (SqliteConnection connection = new SqliteConnection(STRConfig.connectionString))
                using (TextFieldParser parser = new TextFieldParser(csvFile))
                {
                    parser.SetDelimiters(",");
                    // Quoted fields keep an embedded comma, so a quoted location containing a
                    // comma stays one field.
                    parser.HasFieldsEnclosedInQuotes = true;
                    connection.Open();
                    // All rows of a sheet commit together; a bad line throws before Commit and
                    // before the delete, so the file stays for another run.
                    SqliteTransaction transaction = connection.BeginTransaction();
                    SqliteCommand command = connection.CreateCommand();
                    command.Transaction = transaction;
                    command.CommandText = "INSERT INTO \"" + sheet.FriendlyName + "\" (Location, Date, Value) VALUES ($location, $date, $value)";
                    while (!parser.EndOfData)
                    {
                        string[] fields = parser.ReadFields();
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("$location", fields[0]);
                        command.Parameters.AddWithValue("$date", fields[1]);
                        // Invariant culture matches how STRProc writes the value, so a decimal
                        // point parses the same under any locale.
                        command.Parameters.AddWithValue("$value", double.Parse(fields[2], CultureInfo.InvariantCulture));
                        command.ExecuteNonQuery();
                        count++;
                    }
                    transaction.Commit();
                }
                // Deleted once loaded, so that no line is loaded twice.
                File.Delete(csvFile);
                Console.WriteLine("{0} rows loaded into {1}", count, sheet.FriendlyName);
            }
        }
    }
}
