/*
 * An archive entry can open a stream of its contents, report whether it is complete and name its
 * archive; a writable entry exposes a stream.
 */
using System.IO;
using SharpCompress.Common;

namespace SharpCompress.Archive
{
    internal interface IArchiveEntry : IEntry
    {
        Stream OpenEntryStream();

        bool IsComplete { get; }

        IArchive Archive { get; }
    }

    internal interface IWritableArchiveEntry
    {
        Stream Stream { get; }
    }
}
