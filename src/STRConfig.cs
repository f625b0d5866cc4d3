/*
 * Holds the static settings for the spreadsheet import: source folder, filename prefix, archive
 * folder, date header row, SQLite connection string and the sheet layout. Program reads root,
 * filenameStructure and fileSuccessDestination directly as public static fields. ProcessingSheets
 * pairs six worksheet names with one shared list of eleven labelled cell ranges. Each location has
 * two ranges on its own row: columns G to K, which is five cells, and columns N to O, which is
 * two.
 */
using STR;
using System.Collections.Generic;

namespace STR_ReadExcel
{


    /// <summary>
    /// Program joins fileSuccessDestination and the file name with plain string concatenation and
    /// adds no separator, which is why the trailing slash matters.
    /// </summary>
    public class STRConfig
    {
        //source folder to import files from.
        public static string root = @"C:\STR";

        //filename pattern to process.
        public static string filenameStructure = @"EvvoVia_";

        //file destination post processing. DO NOT FORGET TO LEAVE TRAILING SLASH
        public static string fileSuccessDestination = @"";

        //worksheet row holding the date header above each value column.
        public static int dateRow = 8;

        //SQLite database the CSV rows are loaded into.
        public static string connectionString = @"Data Source=STR.db";

        //configuring Excel Data range

        public static List<Sheets> ProcessingSheets
        {
            // Each get builds new lists, so changing a returned list never affects later reads,
            // but within one read all six Sheets share one sheetValueRange instance.
            get
            {
                // Each entry names its own row, so the rows need not follow list order; row 12 has
                // no entry, and dateRow 8 sits just above the first value row 9.
                List<RangeDefinition> sheetValueRange = new List<RangeDefinition>
                    {
                        new RangeDefinition()
                        {
                            // Name labels the row whose cells are given in WeekDayWeekEndRange.
                            Name="Canada",
                            WeekDayWeekEndRange=new []{"G9:K9","N9:O9"}
                        },
                        new RangeDefinition()
                        {
                            Name="Saskatchewan, Canada",
                            WeekDayWeekEndRange=new []{"G11:K11","N11:O11"}
                        },
                        new RangeDefinition()
                        {
                            Name="Estevan, SK+",
                            WeekDayWeekEndRange=new []{"G13:K13","N13:O13"}
                        },
                                                new RangeDefinition()
                        {
                            Name="Kindersley, SK+",
                            WeekDayWeekEndRange=new []{"G14:K14","N14:O14"}
                        },
                        new RangeDefinition()
                        {
                            Name="Moose Jaw, SK+",
                            WeekDayWeekEndRange=new []{"G15:K15","N15:O15"}
                        },
                        new RangeDefinition()
                        {
                            Name="Prince Albert, SK+",
                            WeekDayWeekEndRange=new []{"G16:K16","N16:O16"}
                        },
                        new RangeDefinition()
                        {
                            Name="Regina, SK+",
                            WeekDayWeekEndRange=new []{"G17:K17","N17:O17"}
                        },
                        new RangeDefinition()
                        {
                            Name="Saskatoon, SK+",
                            WeekDayWeekEndRange=new []{"G18:K18","N18:O18"}
                        },
                        new RangeDefinition()
                        {
                            Name="Swift Current, SK+",
                            WeekDayWeekEndRange=new []{"G19:K19","N19:O19"}
                        },
                        new RangeDefinition()
                        {
                            Name="Weyburn, SK+",
                            WeekDayWeekEndRange=new []{"G20:K20","N20:O20"}
                        },
                        new RangeDefinition()
                        {
                            Name="Yorkton, SK+",
                            WeekDayWeekEndRange=new []{"G21:K21","N21:O21"}
                        }
                    };

                // The sheet names are kept exactly as written: three put a hyphen after Multi-Seg
                // and three put a space.
                return new List<Sheets>(new Sheets[]{
                    new Sheets(){ FriendlyName="Occupancy", Name = "Multi-Seg-Occ", SheetValueRange= sheetValueRange},
                    new Sheets(){ FriendlyName="ADR", Name = "Multi-Seg-ADR", SheetValueRange= sheetValueRange},
                    new Sheets(){ FriendlyName="RevPAR", Name = "Multi-Seg-RevPAR", SheetValueRange= sheetValueRange},
                    new Sheets(){ FriendlyName="SUP", Name = "Multi-Seg Raw-Sup", SheetValueRange= sheetValueRange},
                    new Sheets(){ FriendlyName="Dem", Name = "Multi-Seg Raw-Dem", SheetValueRange= sheetValueRange},
                    new Sheets(){ FriendlyName="Rev", Name = "Multi-Seg Raw-Rev", SheetValueRange= sheetValueRange},
                });

            }

        }
    }

    /// <summary>
    /// Pairs a worksheet name with a short label and the location ranges to read from it.
    /// </summary>
    public class Sheets
    {
        public string Name { get; set; }
        public string FriendlyName { get; set; }
        public List<RangeDefinition> SheetValueRange { get; set; }
    }

    /// <summary>
    /// The two WeekDayWeekEndRange strings use A1 notation, with the five-cell range first and the
    /// two-cell range second.
    /// </summary>
    public class RangeDefinition
    {
        public string Name { get; set; }
        public string[] WeekDayWeekEndRange { get; set; }
    }
    /// <summary>
    /// Holds one value together with its location label and its date.
    /// </summary>
    public class DataRowValue
    {
        public string Location { get; set; }
        /// <summary>
        /// The date is kept as text and is not parsed here.
        /// </summary>
        public string Date { get; set; }
        /// <summary>
        /// Value is a double, so whole and fractional figures share one field.
        /// </summary>
        public double Value { get; set; }
    }
}
