using STR;
using System;
using System.IO;

namespace STR_ReadExcel
{
    class Program
    {
        static void Main(string[] args)
        {
            bool postImport = true;
            // Passing "1" as the first argument skips the database load; any other value or no
            // argument keeps it on.
            if (args.Length>0 && args[0] == "1")
            {
                postImport = false;
            }

            string[] excelFiles = STRProc.GetValidFilesOnly(Directory.GetFiles(STRConfig.root));
            Console.WriteLine(excelFiles.Length +" number of valid files found on "+ STRConfig.root);
            // The count is appended to logtext.txt, resolved from the working directory, so each
            // run adds a line rather than replacing the file.
            File.AppendAllText("logtext.txt", excelFiles.Length + " number of valid files found on " +STRConfig.root + System.Environment.NewLine);
            if (excelFiles.Length > 0)
            {
                var results = STRProc.ProcessEachSegmentByFile(excelFiles);
                foreach (var fileProc in results)
                {
                    Console.WriteLine("Processing {0}", fileProc.Filename);
                    // The reported name is replaced with the part of the path from the filename
                    // pattern onward, so that the archive name keeps the pattern prefix.
                    fileProc.Filename = GetFileName(fileProc.FilePath);

                    if (fileProc.IsFailed)
                    {
                        Console.WriteLine("     File Processing failed {0}", fileProc.Filename);
                    }
                    else
                    {
                        Console.WriteLine("     File Processing success {0} moving to {1}", fileProc.Filename, STRConfig.fileSuccessDestination);
                        // When a file of that name is already archived, the date and the time on a
                        // 24-hour clock are appended, e.g. report.xlsx.20260315151542.
                        if (File.Exists(STRConfig.fileSuccessDestination+ fileProc.Filename))
                        {

                            HelperMethods.MoveWithReplace(fileProc.FilePath, STRConfig.fileSuccessDestination + fileProc.Filename +"."+ DateTime.Now.ToString("yyyyMMddHHmmss"));
                            
                        }
                        else
                        {
                            HelperMethods.MoveWithReplace(fileProc.FilePath, STRConfig.fileSuccessDestination + fileProc.Filename);
                        }

                    }


                }
            }
            else
            {
                Console.WriteLine("No Valid files found");
            }

            // The database step runs even when no valid files were found or every file failed.
            if (postImport)
            {
                InitializeDB.isDBReady();
                CSVToSQL.PushCSVToDB();
            }
        }

        public static string GetFileName(string file)
        {
            //entering function assumption is that the file has passed validation which means it has the appropriate filename structure.
            int start = file.IndexOf(STRConfig.filenameStructure);
            
            // If the pattern were absent, start would be -1 and Substring would throw.
            return file.Substring(start);
        }
    }
}
