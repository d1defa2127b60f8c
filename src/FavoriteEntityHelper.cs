/*
 * Translates one-letter entity codes into EntityType values and maps those types to
 * FavouriteEntityDisplayOrder positions, so the output of GetEntityType can be passed straight to
 * GetDisplayOrder. Neither method throws on unexpected input; both fall back to Folder instead, so
 * an unknown code or type is treated and sorted as a folder.
 */
namespace MELRILIX.Document.UI.DocumentCentral
{
    using System;
    using MELRILIX.Pfx.Document.Services.SearchService;

    internal class FavoriteEntityHelper
    {
        /// <summary>
        /// Get the enum type from the string
        /// </summary>
        /// <param name="entType">Entity Type</param>
        /// <returns>Enum type</returns>
        public static EntityType GetEntityType(string entType)
        {
            // Codes are case-sensitive single letters, so "f" or "Folder" match no case, and a
            // null string matches none either.
            switch (entType)
            {
                case "F":
                    return EntityType.Folder;
                case "O":
                    return EntityType.File;
                case "S":
                    return EntityType.Staff;
                case "T":
                    return EntityType.Task;
                case "B":
                    return EntityType.Client;
                case "C":
                    return EntityType.Company;
                case "I":
                    return EntityType.Individual;
                case "D":
                    return EntityType.Disclosure;
                case "L":
                    return EntityType.Confidential;
                case "E":
                    return EntityType.Engagement;
                case "U":
                    return EntityType.User;
                case "N":
                    return EntityType.Security;
            }

            // Any code not listed above, including null and empty, ends up here; for example "X"
            // gives EntityType.Folder.
            return EntityType.Folder;
        }

        /// <summary>
        /// Get the order of type
        /// </summary>
        /// <param name="entityType">Entity Type</param>
        /// <returns>Numeric index</returns>
        public static FavouriteEntityDisplayOrder GetDisplayOrder(EntityType entityType)
        {
            // Among the types GetEntityType can produce, Task, Client, Individual, Disclosure,
            // Confidential and Engagement have no slot of their own and reach the default branch.
            switch (entityType)
            {
                case EntityType.Folder:
                    return FavouriteEntityDisplayOrder.Folder;
                case EntityType.File:
                    return FavouriteEntityDisplayOrder.OG;
                case EntityType.Staff:
                    return FavouriteEntityDisplayOrder.Staff;
                case EntityType.User:
                    return FavouriteEntityDisplayOrder.User;
                case EntityType.Company:
                    return FavouriteEntityDisplayOrder.Company;
                case EntityType.Security:
                    return FavouriteEntityDisplayOrder.Security;
                default:
                    // Unmapped types share the folder position, so they sort together with
                    // folders.
                    return FavouriteEntityDisplayOrder.Folder;
            }
        }
    }
}
