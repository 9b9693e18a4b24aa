// Stand-in for the SharpCompress parts that src/SharpCompress names: declarations only.
namespace SharpCompress.Common
{
    public interface IEntry { }

    public interface IExtractionListener { }
}

namespace SharpCompress.Archive
{
    public interface IArchive { }
}
