namespace FileDownloader
{
    /// <summary>
    /// How a stream copy ended (StreamCopyCompleteEventArgs.CompleteState).
    /// </summary>
    internal enum CompletedState
    {
        Succeeded,
        Canceled,
        Failed
    }
}
