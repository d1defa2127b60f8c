// Stand-in for MELRILIX.Document.UI.Common.Constants.MessageConstants: sizes the document UI uses when it moves file contents.
namespace MELRILIX.Document.UI.Common.Constants
{
    /// <summary>
    /// The block size in which file contents are copied from a service stream to disk.
    /// </summary>
    public static class MessageConstants
    {
        public const int ChunkSize = 65536;
    }
}
