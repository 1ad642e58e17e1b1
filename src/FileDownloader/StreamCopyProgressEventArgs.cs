/*
 * Event data carrying a byte count received during a stream copy.
 */
using System;
namespace FileDownloader
{
    internal class StreamCopyProgressEventArgs : EventArgs
    {
        public long BytesReceived { get; set; }
    }
}
