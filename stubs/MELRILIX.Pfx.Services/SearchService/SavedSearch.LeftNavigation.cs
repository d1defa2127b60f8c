// Stand-in for the search service's saved search contracts (SavedSearch members, SavedSearchList, AdvancedSearchCriteria(List), BusinessUnit in MELRILIX.Pfx.Document.Services.SearchService).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    public partial class SavedSearch
    {
        public long SavedSearchIntID { get; set; }

        public long FirmIntID { get; set; }

        public long UserIntID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>"Q" for a quick search, "A" for an advanced search.</summary>
        public string SearchType { get; set; }

        public string SearchText { get; set; }

        public string MaskText { get; set; }

        public bool AllowWordSearchFlg { get; set; }

        public bool IsSavedQuickSearch { get; set; }

        public long EntityIntID { get; set; }

        public string EntityType { get; set; }

        public string Mode { get; set; }

        public DateTime LastUpdatedDtTm { get; set; }

        public AdvancedSearchCriteriaList SearchCriteriaList { get; set; }

        public LayoutInfoList LayoutDetailsEntity { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>The record's version; a delete must name the stored one.</summary>
        public byte[] Timestamp { get; set; }
    }

    public class SavedSearchList : List<SavedSearch>
    {
    }

    public partial class UserSearchDetails
    {
        /// <summary>The user's saved searches.</summary>
        public SavedSearchList SavedSearches { get; set; }
    }

    /// <summary>One line of an advanced search: a field, an operator and a value, with the editor that shows it.</summary>
    public class AdvancedSearchCriteria
    {
        public string CombineOperator { get; set; }

        public string OpenParanthesis { get; set; }

        public string FieldName { get; set; }

        public string Operator { get; set; }

        public string Value { get; set; }

        public string CloseParanthesis { get; set; }

        public bool TextEditor { get; set; }

        public string TextEditorValue { get; set; }

        public bool NumericEditor { get; set; }

        public string NumericEditorValue { get; set; }

        public bool DateTimeEditor { get; set; }

        public string DateTimeEditorValue { get; set; }

        public bool CheckEditor { get; set; }

        public string CheckEditorValue { get; set; }

        public bool ComboEditor { get; set; }

        public bool NEComboEditor { get; set; }

        public bool AddBtn { get; set; }

        public bool DeleteBtn { get; set; }

        public string Mode { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    public class AdvancedSearchCriteriaList : List<AdvancedSearchCriteria>
    {
    }

    public class BusinessUnit
    {
        public long BusinessUnitIntID { get; set; }

        public string BusinessUnitName { get; set; }

        public long FirmIntID { get; set; }

        public long OfficeIntID { get; set; }
    }
}
