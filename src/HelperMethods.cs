/*
 * Moves a file, overwriting any file already at the destination.
 */
using System.IO;

namespace STR
{
    public class HelperMethods
    {
        public static void MoveWithReplace(string source, string destination)
        {
            File.Move(source, destination, true);
        }
    }
}
