/*
 * Wraps file size lookup, deletion and replacement so that any exception becomes a false return
 * instead of propagating, and callers branch on the bool.
 */
using System;
using System.IO;
namespace FileDownloader
{
    internal static class FileHelpers
    {
        public static bool TryGetFileSize(string filename, out long filesize)
        {
            try
            {
                var fi = new FileInfo(filename);
                // FileInfo.Length throws for a missing file, so that case lands in the catch and
                // returns false with size zero.
                filesize = fi.Length;
            }
            catch (Exception)
            {
                filesize = 0;
                return false;
            }
            return true;
        }

        public static bool TryFileDelete(string filename)
        {
            try
            {
                File.Delete(filename);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool ReplaceFile(string source, string destination)
        {
            // A destination equal to the source, ignoring case, needs no move and counts as
            // success.
            if (destination.Equals(source, StringComparison.InvariantCultureIgnoreCase))
                return true;
            try
            {
                // The delete comes first because File.Move fails when the destination exists.
                File.Delete(destination);
                File.Move(source, destination);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
