/*
 * Runs the program's entry point against workbooks built in a fresh temporary folder and checks
 * the log, archive folder, CSV files and database it leaves. Each test gets its own folder, made
 * current in the constructor and removed in Dispose. Run("1") is shown to stop at the CSV files,
 * while Run() with no argument also loads them into the database and removes them.
 */
using ClosedXML.Excel;
using Microsoft.Data.Sqlite;
using STR_ReadExcel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The tests share STRConfig's static settings and the working folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace STR.Tests
{
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID-named folder per test instance, so no test sees another's files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ProgramTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, STRConfig.root));
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            // Pooled connections can keep the database file open, which would block deleting the
            // folder.
            SqliteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        // Writes the six sheets with dates in the date row from 2026-03-01 + seed (column G) and value row * 100 + column + seed.
        static void MakeWorkbook(string name, int seed, int sheetCount = 6)
        {
            using (XLWorkbook workbook = new XLWorkbook())
            {
                foreach (Sheets sheet in STRConfig.ProcessingSheets.Take(sheetCount))
                {
                    IXLWorksheet worksheet = workbook.AddWorksheet(sheet.Name);
                    // Columns 7 to 15 and rows 9 to 21 hold data; for example row 17, column 7,
                    // seed 0 gives 1707.
                    for (int column = 7; column <= 15; column++)
                    {
                        worksheet.Cell(STRConfig.dateRow, column).Value = new DateTime(2026, 3, 1).AddDays(seed + column - 7);
                        worksheet.Cell(STRConfig.dateRow, column).Style.DateFormat.Format = "yyyy-MM-dd";
                        for (int row = 9; row <= 21; row++)
                        {
                            worksheet.Cell(row, column).Value = row * 100 + column + seed;
                        }
                    }
                }
                workbook.SaveAs(Path.Combine(STRConfig.root, name));
            }
        }

        static void Run(params string[] args)
        {
            // Calls the program's Main through reflection, so the test exercises the same path as
            // a command-line run.
            typeof(STRConfig).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        static string[] Rows(string table)
        {
            using (SqliteConnection connection = new SqliteConnection(STRConfig.connectionString))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = "SELECT Location, Date, Value FROM " + table;
                List<string> rows = new List<string>();
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // A whole-number double prints without a decimal point, so a stored 1707
                        // reads back as 1707.
                        rows.Add(reader.GetString(0) + "|" + reader.GetString(1) + "|" + reader.GetDouble(2));
                    }
                }
                return rows.ToArray();
            }
        }

        [Fact]
        public void Scan_CountsOnlyValidWorkbooksAndAppendsLogLine()
        {
            MakeWorkbook("EvvoVia_a.xlsx", 0);
            foreach (string other in new[] { "notes.txt", "EvvoVia_a.csv", "~$EvvoVia_b.xlsx", "evvovia_x.xlsx" })
            {
                File.WriteAllText(Path.Combine(STRConfig.root, other), "x");
            }
            File.WriteAllText("logtext.txt", "earlier" + Environment.NewLine);

            Run("1");

            Assert.Equal(new[] { "earlier", @"1 number of valid files found on C:\STR" }, File.ReadAllLines("logtext.txt"));
            // Five files were created; only the valid workbook is moved out, leaving the four
            // others.
            Assert.Equal(4, Directory.GetFiles(STRConfig.root).Length);
        }

        [Fact]
        public void Archive_KeepsEarlierArchiveAndAddsDateAndTime()
        {
            MakeWorkbook("EvvoVia_a.xlsx", 0);
            File.WriteAllText("EvvoVia_a.xlsx", "earlier archive");
            DateTime before = DateTime.Now;

            Run("1");

            Assert.Empty(Directory.GetFiles(STRConfig.root));
            Assert.Equal("earlier archive", File.ReadAllText("EvvoVia_a.xlsx"));
            string archived = Directory.GetFiles(".", "EvvoVia_a.xlsx*").Select(Path.GetFileName).Single(f => f != "EvvoVia_a.xlsx");
            Assert.Matches(@"^EvvoVia_a\.xlsx\.[0-9]{14}$", archived);
            // Characters from index 15 on follow the name and its dot; comparing the first ten
            // with both times allows for the hour changing during the run.
            Assert.Contains(archived.Substring(15, 10), new[] { before.ToString("yyyyMMddHH"), DateTime.Now.ToString("yyyyMMddHH") });
        }

        [Fact]
        public void GoodWorkbooks_WaitInCsvUntilRunWithoutArgument()
        {
            MakeWorkbook("EvvoVia_a.xlsx", 0);
            MakeWorkbook("EvvoVia_b.xlsx", 20);

            Run("1");

            Assert.False(File.Exists("STR.db"));
            foreach (Sheets sheet in STRConfig.ProcessingSheets)
            {
                // Two workbooks at 77 lines each give 154, since each workbook appends.
                Assert.Equal(154, File.ReadAllLines(sheet.FriendlyName + ".csv").Length);
            }
            string[] adr = File.ReadAllLines("ADR.csv");
            Assert.Contains("\"Regina, SK+\",\"2026-03-01\",1707", adr);
            // 1735 is row 17, column 15 and seed 20: 1700 + 15 + 20.
            Assert.Contains("\"Regina, SK+\",\"2026-03-29\",1735", adr);

            Run();

            Assert.Empty(Directory.GetFiles(".", "*.csv"));
            // All 154 lines of each CSV become rows.
            Assert.Equal(154, Rows("Rev").Length);
            Assert.Contains("Saskatchewan, Canada|2026-03-09|1115", Rows("ADR"));
        }

        [Fact]
        public void FullRun_LoadsWorkbookIntoDatabase()
        {
            MakeWorkbook("EvvoVia_a.xlsx", 0);

            Run();

            Assert.Empty(Directory.GetFiles(".", "*.csv"));
            string[] adr = Rows("ADR");
            Assert.Equal(77, adr.Length);
            Assert.Contains("Regina, SK+|2026-03-01|1707", adr);
            // 1715 is row 17 at column 15 with seed 0, whose date lies eight days after column
            // 7's.
            Assert.Contains("Regina, SK+|2026-03-09|1715", adr);
        }

        [Fact]
        public void WorkbookMissingSheet_FailsStaysAndAddsNoLine()
        {
            MakeWorkbook("EvvoVia_a.xlsx", 0, 5);

            Run("1");

            Assert.True(File.Exists(Path.Combine(STRConfig.root, "EvvoVia_a.xlsx")));
            // A missing sheet throws before any line is appended, so no CSV exists and the
            // workbook is not archived.
            Assert.Empty(Directory.GetFiles(".", "*.csv"));
        }
    }
}
