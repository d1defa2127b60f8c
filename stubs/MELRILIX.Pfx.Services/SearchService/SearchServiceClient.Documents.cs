// Stand-in for the document lookup and favourite operations of the remote search service (MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class SearchServiceClient
    {
        /// <summary>
        /// Every document of the entity (<see cref="ServiceStore.SearchDocuments"/> whose one-letter EntityType is that
        /// of <paramref name="entityType"/> and whose EntityIntID is <paramref name="entityIntID"/>); Undefined, which the
        /// lookup's Firm choice sends with the firm's id, gives the firm's documents. The search results carry no
        /// external-client mark, so <paramref name="includeExternalClients"/> narrows nothing here.
        /// </summary>
        public DocumentSearchResultList GetAllDocumentSearchResultListByEntity(EntityType entityType, long entityIntID, bool includeExternalClients)
        {
            this.EnsureOpen();
            char code = entityType == EntityType.Undefined ? EntityTypeCodes.ToCode(EntityType.Firm) : EntityTypeCodes.ToCode(entityType);
            return ServiceStore.Read(() => ServiceStore.CopyAll<DocumentSearchResult, DocumentSearchResultList>(
                ServiceStore.SearchDocuments.Where(d => EntityTypeCodes.ToCode(d.EntityType) == code && d.EntityIntID == entityIntID)));
        }

        /// <summary>
        /// The documents of the file group (those of <see cref="ServiceStore.SearchDocuments"/> that
        /// <see cref="ServiceStore.FileGroupMembers"/> puts in it). <paramref name="includeExternalClients"/> as above.
        /// </summary>
        public DocumentSearchResultList GetFilesByFileGroup(long fileGroupIntID, bool includeExternalClients)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() =>
            {
                HashSet<Guid> files = new HashSet<Guid>(ServiceStore.FileGroupMembers.Where(m => m.FileGroupIntID == fileGroupIntID).Select(m => m.FileGuid));
                return ServiceStore.CopyAll<DocumentSearchResult, DocumentSearchResultList>(ServiceStore.SearchDocuments.Where(d => files.Contains(d.FileGuid)));
            });
        }

        /// <summary>
        /// Adds each favourite with the next free FavouriteIntID and a first Timestamp. One that its user already has
        /// (same CreatedBy, entity type, entity and folder) is not added: the answer lists
        /// "EntityDisplayName: BL_FavouriteEntity_AlreadyExists" for it. An empty answer means all were added.
        /// </summary>
        public BindingList<string> InsertFavouriteEntityList(FavouriteEntityList favouriteEntityList)
        {
            this.EnsureOpen();
            List<FavouriteEntity> added = (favouriteEntityList ?? new FavouriteEntityList()).Where(f => f != null).Select(ServiceStore.Copy).ToList();
            return ServiceStore.Read(() =>
            {
                BindingList<string> errors = new BindingList<string>();
                foreach (FavouriteEntity favourite in added)
                {
                    string error = AddFavourite(favourite);
                    if (error != null)
                    {
                        errors.Add(favourite.EntityDisplayName + ": " + error);
                    }
                }

                return errors;
            });
        }

        /// <summary>Adds a favourite to the store (under its lock); returns the error key, or null when added.</summary>
        private static string AddFavourite(FavouriteEntity favourite)
        {
            Guid folder = favourite.FolderGUID ?? Guid.Empty;
            bool exists = ServiceStore.FavouriteEntities.Any(f =>
                string.Equals(f.CreatedBy, favourite.CreatedBy, StringComparison.OrdinalIgnoreCase)
                && f.EntityType == favourite.EntityType
                && f.EntityIntID == favourite.EntityIntID
                && (f.FolderGUID ?? Guid.Empty) == folder);
            if (exists)
            {
                return "BL_FavouriteEntity_AlreadyExists";
            }

            favourite.FavouriteIntID = ServiceStore.FavouriteEntities.Select(f => f.FavouriteIntID).DefaultIfEmpty(0).Max() + 1;
            favourite.Timestamp = ServiceStore.NextTimestamp();
            ServiceStore.FavouriteEntities.Add(favourite);
            return null;
        }
    }
}
