/*
 * Extraction listener for archives that can ensure entries are loaded and raise begin and end
 * events for an entry's extraction.
 */
using SharpCompress.Common;

namespace SharpCompress.Archive
{
    internal interface IArchiveExtractionListener : IExtractionListener
    {
        void EnsureEntriesLoaded();

        void FireEntryExtractionBegin(IArchiveEntry entry);

        void FireEntryExtractionEnd(IArchiveEntry entry);
    }
}
