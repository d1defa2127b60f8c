// Stand-in for the search service's standard report criterion contract (MELRILIX.Pfx.Document.Services.SearchService.FieldCriteria): its bracket column.
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    public partial class FieldCriteria
    {
        /// <summary>The opening bracket of the criterion ("(" or empty): the criteria grid's first column.</summary>
        public string OpenBracket { get; set; }
    }
}
