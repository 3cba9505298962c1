namespace evdeTix
{
    /// <summary>
    /// Merges the documents that a merge layout names.
    /// </summary>
    public interface IPdfDocumentMerger
    {
        void MergeDocuments(documentmerger merger, string protocolFile = null);
    }
}
