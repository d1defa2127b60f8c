// Stand-in for the admin service's filing contracts: file types, years, tax mappings, default metadata (namespace MELRILIX.Pfx.Document.Services.AdminService).
namespace MELRILIX.Pfx.Document.Services.AdminService
{
    using System;
    using System.Collections.Generic;

    /// <summary>A document type of the firm.</summary>
    public class FileType
    {
        public long FileTypeIntID { get; set; }

        public string Name { get; set; }

        public DateTime CreatedDtTm { get; set; }

        public DateTime LastUpdatedDtTm { get; set; }
    }

    public class FileTypeList : List<FileType>
    {
    }

    /// <summary>A year files can be filed under.</summary>
    public class Year
    {
        public long YearIntID { get; set; }

        public short Value { get; set; }

        /// <summary>The year as shown ("2019", ...).</summary>
        public string DisplayYear { get; set; }
    }

    public class YearList : List<Year>
    {
    }

    /// <summary>How a tax return's files are filed: the defaults for files of one return type.</summary>
    public class TaxMapping
    {
        public string ReturnTypeCd { get; set; }

        public string ReturnTypeName { get; set; }

        /// <summary>The file name pattern ("{Client ID} ...").</summary>
        public string FileNameFormat { get; set; }

        public long? DefaultClass { get; set; }

        public long? DefaultSubClass { get; set; }

        public long? DocumentType { get; set; }

        /// <summary>The folder (EntityFolderDetailIntID) the files go to.</summary>
        public long? DefaultStorage { get; set; }

        public string Keywords { get; set; }

        public bool PermanentFlg { get; set; }

        public bool ArchiveFlg { get; set; }
    }

    public class TaxMappingList : List<TaxMapping>
    {
    }

    /// <summary>The properties a folder gives the files filed in it. FirmIntID 0 means there are none.</summary>
    public class DefaultMetadata
    {
        public long FirmIntID { get; set; }

        public long? ClassIntID { get; set; }

        public long? SubclassIntID { get; set; }

        public long? DocumentTypeIntID { get; set; }

        public long? YearIntID { get; set; }

        public string Keywords { get; set; }

        public bool PermanentFlg { get; set; }

        public bool ArchiveFlg { get; set; }
    }
}
