/*
 * Archive formats SharpCompress tells apart: Rar, Zip, Tar, SevenZip and GZip.
 */
namespace SharpCompress.Common
{
    internal enum ArchiveType
    {
        Rar,
        Zip,
        Tar,
        SevenZip,
        GZip
    }
}
