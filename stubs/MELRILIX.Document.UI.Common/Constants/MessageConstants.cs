// Stand-in for MELRILIX.Document.UI.Common.Constants.MessageConstants: sizes used when files are streamed.
namespace MELRILIX.Document.UI.Common.Constants
{
    public static partial class MessageConstants
    {
        /// <summary>The size of one piece of a file copied from a download stream, in bytes.</summary>
        public const int ChunkSize = 65536;
    }
}
