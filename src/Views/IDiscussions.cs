/*
 * Contract for a view that displays a list of file discussions.
 */
using MELRILIX.Pfx.Document.Services.FileDiscussionService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public interface IDiscussions
    {
         void ShowList(FileDiscussionList resultList);
    }
}
