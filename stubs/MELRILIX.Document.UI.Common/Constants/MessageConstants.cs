// Stand-in for MELRILIX.Document.UI.Common.Constants.MessageConstants: sizes of the messages the client exchanges.
namespace MELRILIX.Document.UI.Common.Constants
{
    public static class MessageConstants
    {
        /// <summary>Bytes copied at a time from a download stream.</summary>
        public const int ChunkSize = 64 * 1024;
    }
}
