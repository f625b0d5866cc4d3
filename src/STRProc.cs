/*
 * Filters workbook paths by name and reads each workbook's configured ranges into CSV lines,
 * appending one CSV file per processing sheet in the working folder. ProcessEachSegmentByFile
 * calls ReadSheet for each sheet and returns one FileProc per input file, with IsFailed set when
 * reading or writing that file threw.
 */
using ClosedXML.Excel;
using STR_ReadExcel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace STR
{
    public class STRProc
    {
        public static string[] GetValidFilesOnly(string[] files)
        {
            // Both checks are ordinal and so case-sensitive; the prefix is tested on the file name
            // only, not on the folder part.
            return files.Where(file => Path.GetFileName(file).StartsWith(STRConfig.filenameStructure, StringComparison.Ordinal)
                && file.EndsWith(".xlsx", StringComparison.Ordinal)).ToArray();
        }

        public static List<FileProc> ProcessEachSegmentByFile(string[] files)
        {
            List<FileProc> results = new List<FileProc>();
            foreach (string file in files)
            {
                FileProc fileProc = new FileProc() { Filename = Path.GetFileName(file), FilePath = file };
                // Added before the try so that a failed file still appears in the results.
                results.Add(fileProc);
                try
                {
                    // Every sheet is read before any CSV is written, so a failed workbook adds no line.
                    Dictionary<string, List<string>> csvLines = new Dictionary<string, List<string>>();
                    using (XLWorkbook workbook = new XLWorkbook(file))
                    {
                        foreach (Sheets sheet in STRConfig.ProcessingSheets)
                        {
                            // Worksheet throws if the workbook lacks a sheet, which fails the
                            // whole file.
                            csvLines[sheet.FriendlyName] = ReadSheet(workbook.Worksheet(sheet.Name), sheet)
                                .Select(row => "\"" + row.Location + "\",\"" + row.Date + "\"," + row.Value.ToString(CultureInfo.InvariantCulture))
                                .ToList();
                        }
                    }
                    foreach (var csv in csvLines)
                    {
                        // Appending lets several workbooks add to the same CSV before it is
                        // loaded, so two workbooks give twice the rows.
                        File.AppendAllLines(csv.Key + ".csv", csv.Value);
                    }
                }
                catch (Exception ex)
                {
                    fileProc.IsFailed = true;
                    Console.WriteLine("     Cannot read {0}: {1}", file, ex.Message);
                }
            }
            return results;
        }

        public static List<DataRowValue> ReadSheet(IXLWorksheet worksheet, Sheets sheet)
        {
            List<DataRowValue> rows = new List<DataRowValue>();
            foreach (RangeDefinition location in sheet.SheetValueRange)
            {
                foreach (string range in location.WeekDayWeekEndRange)
                {
                    // Each cell in a range gives one row; its date is the shown text of the same
                    // column in the configured date row, and GetDouble throws for a cell that
                    // holds no number.
                    foreach (IXLCell cell in worksheet.Range(range).Cells())
                    {
                        rows.Add(new DataRowValue()
                        {
                            Location = location.Name,
                            Date = worksheet.Cell(STRConfig.dateRow, cell.Address.ColumnNumber).GetFormattedString(),
                            Value = cell.GetDouble()
                        });
                    }
                }
            }
            return rows;
        }
    }

    /// <summary>
    /// Outcome of one input file; IsFailed stays false unless reading or writing it threw.
    /// </summary>
    public class FileProc
    {
        public string Filename { get; set; }
        public string FilePath { get; set; }
        public bool IsFailed { get; set; }
    }
}
