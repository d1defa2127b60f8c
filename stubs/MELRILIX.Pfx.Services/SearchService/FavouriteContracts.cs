// Stand-in for the search service's favourite contracts (FavouriteEntity, FavouriteEntityList, FavouriteEntityDisplayOrder, FavouriteFolderType in MELRILIX.Pfx.Document.Services.SearchService).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System;
    using System.Collections.Generic;

    /// <summary>Where a favourite sorts in the favourites tree.</summary>
    public enum FavouriteEntityDisplayOrder
    {
        Firm,
        Office,
        Offices,
        BusinessUnit,
        BusinessUnits,
        Staff,
        User,
        Client,
        Clients,
        NonClient,
        NonClients,
        NonClientFolder,
        Company,
        Security,
        Folder,
        File,
        OG,
        Date,
        Searches,
        SearchesFile,
        DisplayOrderMax,
    }

    /// <summary>The kind of folder a favourite folder is.</summary>
    public enum FavouriteFolderType
    {
        Root,
        Firm,
        Client,
        NonClient,
        ClientCentricFirmBased,
        ClientTax,
        Tax,
        Standard,
        StandardSubFolder,
        Custom,
        CustomFolder,
        CustomSubFolder,
        System,
        SystemFolder,
        FirmDefined,
        UserDefined,
        GeneralStorage,
        PortalFolder,
        WorkspaceFolder,
        FileGroups,
    }

    /// <summary>An entity, folder or file a user keeps among the favourites.</summary>
    public class FavouriteEntity
    {
        public long FavouriteIntID { get; set; }

        public long FirmIntID { get; set; }

        public EntityType EntityType { get; set; }

        public long EntityIntID { get; set; }

        public Guid EntityGuid { get; set; }

        public Guid OfficeGuid { get; set; }

        public Guid BusinessUnitGuid { get; set; }

        public string EntityName { get; set; }

        public string EntityDisplayName { get; set; }

        /// <summary>The folder of a favourite folder (null or Guid.Empty for an entity).</summary>
        public FavouriteFolderType? FolderType { get; set; }

        public Guid? FolderGUID { get; set; }

        /// <summary>The name of the favourite document or folder.</summary>
        public string DocumentOrFolderName { get; set; }

        public FavouriteEntityDisplayOrder DisplayOrder { get; set; }

        /// <summary>The UserGuid (as text) of the user whose favourite it is.</summary>
        public string CreatedBy { get; set; }

        /// <summary>The record's version; a delete must name the stored one.</summary>
        public byte[] Timestamp { get; set; }
    }

    public class FavouriteEntityList : List<FavouriteEntity>
    {
    }
}
