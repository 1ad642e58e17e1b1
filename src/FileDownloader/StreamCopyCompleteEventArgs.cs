/*
 * Event data reporting how a stream copy finished and any exception raised.
 */
using System;
namespace FileDownloader
{
    internal class StreamCopyCompleteEventArgs : EventArgs
    {
        public CompletedState CompleteState { get; set; }

        public Exception Exception { get; set; }
    }
}
