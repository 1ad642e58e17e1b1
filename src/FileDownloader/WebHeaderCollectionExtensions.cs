/*
 * Reads the Content-Length and Content-Disposition response headers and tolerates a null
 * collection or a missing header.
 */
using System.Net;
using System.Net.Mime;
namespace FileDownloader
{
    internal static class WebHeaderCollectionExtensions
    {
        public static long GetContentLength(this WebHeaderCollection responseHeaders)
        {
            // -1 marks an unknown length, but a failed TryParse overwrites it with 0, so a value
            // like "abc" yields 0.
            var result = -1L;
            if (responseHeaders != null &&
                !string.IsNullOrEmpty(responseHeaders["Content-Length"]))
            {
                long.TryParse(responseHeaders["Content-Length"], out result);
            }
            return result;
        }

        public static ContentDisposition GetContentDisposition(this WebHeaderCollection responseHeaders)
        {
            if (responseHeaders != null &&
                !string.IsNullOrEmpty(responseHeaders["Content-Disposition"]))
            {
                // Only a missing header gives null, because the ContentDisposition constructor
                // throws on a malformed value.
                return new ContentDisposition(responseHeaders["Content-Disposition"]);
            }
            return null;
        }
    }
}
