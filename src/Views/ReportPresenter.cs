/*
 * Fetches the data a report screen needs from search and admin service clients and from entity
 * helpers, and reshapes it into lists for pickers and grids. Every fetch method catches any
 * exception, hands it to one or two error handlers, and returns an empty list instead of null, so
 * callers can bind the result without a null check. Several lists get a blank entry with ID 0 and
 * an empty name inserted at index 0, and office entries get a nested blank child too.
 * GetAllReportColumns and GetReportFieldDisplayName pair the same eighteen column keys with the
 * same resource headers, so a key changed in one must be changed in the other. The class holds no
 * state, so its methods can be called in any order.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using System;
    using System.Linq;
    using MELRILIX.Document.UI.Common.Main;
    using MELRILIX.Document.UI.Common.UIClasses;
    using Melrilix.Document.Ui.Resources;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using EntityType = MELRILIX.Pfx.Document.Services.AdminService.EntityType;
    /// <summary>
    /// Used for to get data for Report UI.
    /// </summary>
    public class ReportPresenter
    {
        /// <summary>
        /// To use for get standard report
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public StandardReportList GetStandardReports()
        {
            // Starts as null so the fallback at the return can swap in an empty list when the call
            // throws or the service itself returns null.
            StandardReportList returnFileClassList = null;
            try
            {
                // A new client is made for each call and disposed by the using block, even when
                // the call throws; the string is passed to the client constructor as its endpoint
                // name.
                using (SearchServiceClient client = new SearchServiceClient("SearchServiceEndpoint"))
                {
                    returnFileClassList = client.GetAllStandardReports();
                }
            }
            catch (Exception exception)
            {
                // The exception goes to two handlers in turn; the second also gets a localized
                // message and the number 1065, and this method supplies no other handling.
                PfxExceptionService.HandleUIException(exception);
                MELRILIX.Document.UI.Common.DocumentExceptionHandler.HandleUIException(exception,
                Central.Report_Msg_GetStandardReportFailed,
                1065);

            }
            // Callers always get a list: an empty one after an exception or a null reply.
            return returnFileClassList ?? new StandardReportList();
        }

        /// <summary>
        /// To use for get file class/subclass
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public FileClassList GetClassSubclass()
        {
            try
            {
                using (AdminServiceClient client = new AdminServiceClient())
                {

                    // The reply is used without a null check, so a null reply makes the Insert
                    // below throw, and the catch then leads to an empty list.
                    FileClassList fileClassList = client.GetByFirmIntID();
                    // The blank class has ClassIntID 0, an empty name, the current firm ID from
                    // DocumentHelper and its own empty subclass list, which the loop below needs
                    // so it can insert into it.
                    FileClass newClass = new FileClass { FirmIntID = MELRILIX.Document.UI.Common.UIClasses.DocumentHelper.GetFirmIntID(), Name = "", ClassIntID = 0, Subclasses = new FileSubclassList() };
                    fileClassList.Insert(0, newClass);
                    if (fileClassList.Count > 0)
                    {
                        // Each class, the blank one included, gets a blank subclass at index 0.
                        // Example: a reply of class X with subclass s1 becomes [blank with
                        // [blank], X with [blank, s1]]. A class whose Subclasses is null would
                        // throw here and end in the catch.
                        foreach (var item in fileClassList)
                        {
                            FileSubclass newSubclass = new FileSubclass { Name = "", ClassIntID = 0, SubClassIntID = 0 };
                            item.Subclasses.Insert(0, newSubclass);
                        }
                    }
                    // Returning from inside the using block disposes the client after the list has
                    // been taken.
                    return fileClassList;
                }
            }
            catch (Exception exception)
            {
                // Same two-handler path as the other service calls, with a class-specific message
                // and the number 1043.
                PfxExceptionService.HandleUIException(exception);
                MELRILIX.Document.UI.Common.DocumentExceptionHandler.HandleUIException(exception,
                Central.Report_Msg_GetClassFailed,
                1043);

            }
            // Reached only after an exception, since the try block always returns.
            return new FileClassList();
        }

        /// <summary>
        /// Builds a two-level list for the firm: offices at the top, each holding its business
        /// units as children, with blank entries added at both levels.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public EntityList GetOfficeBusinessUnits(long firmIntID)
        {
            try
            {
                // Offices and business units come from two separate helper calls and are joined in
                // memory below.
                var offices = EntityHelper.GetOffices(firmIntID);
                var businessUnits = EntityHelper.GetBusinessUnits(firmIntID);
                var officesList = new EntityList();
                foreach (var office in offices)
                {
                    // Each office is copied field by field into a new Entity; properties not
                    // listed here keep their default values in the copy.
                    var officeFinal = new Entity()
                      {
                          BusinessUnitGuid = office.BusinessUnitGuid,
                          DisplayName = office.DisplayName,
                          DisplayNameWithID = office.DisplayNameWithID,
                          EntityGuid = office.EntityGuid,
                          EntityID = office.EntityID,
                          EntityIntID = office.EntityIntID,
                          EntityType = office.EntityType,
                          FirmIntID = office.FirmIntID,
                          Mode = office.Mode,
                          Name = office.Name,
                          OfficeGuid = office.OfficeGuid,
                          ParentEntityType = office.ParentEntityType,
                          ParentIntID = office.ParentIntID,
                          Children = businessUnits.Where(b => b.ParentIntID == office.EntityIntID).ToCustomList<Entity, EntityList>()
                      };
                    // Every office, including one with no units, gets a blank child of type All at
                    // index 0, so an office with units U1 and U2 ends up with [blank, U1, U2].
                    officeFinal.Children.Insert(0, new Entity { EntityIntID = 0, Name = "", EntityType = EntityType.All });
                    // Business units whose ParentIntID matches no office's EntityIntID are not
                    // placed under any office and so are left out of the result.
                    officesList.Add(officeFinal);
                }
                // The blank top-level office is added only when at least one office exists; with
                // no offices the method returns an empty list.
                if (officesList.Count > 0)
                {
                    // This entry has type Office, ID 0 and an empty name, and its only child is a
                    // blank All entry. Example: offices O1 (units U1, U2) and O2 (none) give
                    // [blank{blank}, O1{blank, U1, U2}, O2{blank}].
                    var allOffice = new Entity { EntityIntID = 0, Name = "", EntityType = EntityType.Office, Children = new EntityList() };
                    allOffice.Children.Insert(0, new Entity { EntityIntID = 0, Name = "", EntityType = EntityType.All });
                    officesList.Insert(0, allOffice);
                }
                return officesList;
            }
            catch (Exception e)
            {
                // Unlike the service-backed methods, entity failures go to a single handler with
                // no message or number.
                ExceptionHelper.Handle(e);
            }
            return new EntityList();
        }

        /// <summary>
        /// Gets list of clients.
        /// </summary>
        /// <param name="firmIntID">The firm int ID.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public EntityList GetClients(long firmIntID)
        {
            try
            {
                // A null from the helper is turned into an empty list, so both success and failure
                // paths return a list.
                return EntityHelper.GetClients(firmIntID) ?? new EntityList();
            }
            catch (Exception e)
            {
                ExceptionHelper.Handle(e);
            }
            return new EntityList();
        }

        /// <summary>
        /// To use for generated report.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public DocumentSearchResultList GetReportResultList(FieldCriteriaList fieldCriteriaList)
        {
            // Null until the call succeeds; the check after the catch replaces it when the call
            // throws or replies with null.
            DocumentSearchResultList returnList = null;
            try
            {
                using (SearchServiceClient client = new SearchServiceClient("SearchServiceEndpoint"))
                {
                    // The criteria are passed to the service unchanged; this method does no checks
                    // on them, so a null list goes straight to the client.
                    returnList = client.GetReportResultList(fieldCriteriaList);
                }
            }
            catch (Exception exception)
            {
                // Report failures use their own message and the number 1069 on the second handler.
                PfxExceptionService.HandleUIException(exception);
                MELRILIX.Document.UI.Common.DocumentExceptionHandler.HandleUIException(exception,
                    Central.Report_Msg_GetReportFailed,
                    1069);

            }
            if (returnList == null)
                returnList = new DocumentSearchResultList();
            return returnList;
        }
        /// <summary>
        /// To use for get all report columns (field)
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public ReportColumnsList GetAllReportColumns()
        {
            // Created before the try so that any columns added before an exception are still
            // returned.
            ReportColumnsList resultList = new ReportColumnsList();
            ReportColumns reportColumns = null;
            try
            {
                // Columns get ColumnID 1 to 18 and DisplayOrder 0 to 17, always one less than the
                // ID, so they come out in the order they are added here; ColumnKey must match a
                // case in GetReportFieldDisplayName.
                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 1;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_EntityType;
                reportColumns.ColumnSize = 90;
                reportColumns.DisplayOrder = 0;
                reportColumns.ColumnKey = "EntityType";
                resultList.Add(reportColumns);

                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 2;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_EntityName;
                reportColumns.ColumnSize = 225;
                reportColumns.DisplayOrder = 1;
                reportColumns.ColumnKey = "EntityName";
                resultList.Add(reportColumns);

                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 3;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_CreatedBy;
                reportColumns.ColumnSize = 150;
                reportColumns.DisplayOrder = 2;
                reportColumns.ColumnKey = "CreatedByUser";
                resultList.Add(reportColumns);

                // The FileName key is shown under the document title header rather than a file
                // name header.
                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 4;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_DocTitle;
                reportColumns.ColumnSize = 250;
                reportColumns.DisplayOrder = 3;
                reportColumns.ColumnKey = "FileName";
                resultList.Add(reportColumns);

                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 5;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_FileSize;
                reportColumns.ColumnSize = 100;
                reportColumns.DisplayOrder = 4;
                reportColumns.ColumnKey = "Size";
                resultList.Add(reportColumns);

                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 6;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_Class;
                reportColumns.ColumnSize = 150;
                reportColumns.DisplayOrder = 5;
                reportColumns.ColumnKey = "Class";
                resultList.Add(reportColumns);

                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 7;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_SubClass;
                reportColumns.ColumnSize = 150;
                reportColumns.DisplayOrder = 6;
                reportColumns.ColumnKey = "Subclass";
                resultList.Add(reportColumns);

                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 8;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_ExpDate;
                reportColumns.ColumnSize = 115;
                reportColumns.DisplayOrder = 7;
                reportColumns.ColumnKey = "ExpirationDate";
                resultList.Add(reportColumns);

                // CheckedOutUserName is paired with the check-out-by header.
                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 9;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_CheckOutBy;
                reportColumns.ColumnSize = 150;
                reportColumns.DisplayOrder = 8;
                reportColumns.ColumnKey = "CheckedOutUserName";
                resultList.Add(reportColumns);

                // The ModifiedByUser key is shown under the check-in-by header.
                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 10;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_CheckInBy;
                reportColumns.ColumnSize = 150;
                reportColumns.DisplayOrder = 9;
                reportColumns.ColumnKey = "ModifiedByUser";
                resultList.Add(reportColumns);

                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 11;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_CheckOutDate;
                reportColumns.ColumnSize = 115;
                reportColumns.DisplayOrder = 10;
                reportColumns.ColumnKey = "CheckOutDate";
                resultList.Add(reportColumns);

                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 12;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_CheckInDate;
                reportColumns.ColumnSize = 115;
                reportColumns.DisplayOrder = 11;
                reportColumns.ColumnKey = "CheckInDate";
                resultList.Add(reportColumns);

                // The header resource here is Gridheader_ExpectedRtnDate, spelled with a
                // lower-case h, and the key is ExpectedCheckinDate; both names must be kept as
                // they are.
                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 13;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.Gridheader_ExpectedRtnDate;
                reportColumns.ColumnSize = 140;
                reportColumns.DisplayOrder = 12;
                reportColumns.ColumnKey = "ExpectedCheckinDate";
                resultList.Add(reportColumns);

                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 14;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_DaysOverDue;
                reportColumns.ColumnSize = 130;
                reportColumns.DisplayOrder = 13;
                reportColumns.ColumnKey = "DaysOverDue";
                resultList.Add(reportColumns);

                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 15;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_RoutingSlipId;
                reportColumns.ColumnSize = 130;
                reportColumns.DisplayOrder = 14;
                reportColumns.ColumnKey = "RoutingSlipID";
                resultList.Add(reportColumns);

                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 16;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_Permanent;
                reportColumns.ColumnSize = 100;
                reportColumns.DisplayOrder = 15;
                reportColumns.ColumnKey = "Permanent";
                resultList.Add(reportColumns);

                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 17;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_Published;
                reportColumns.ColumnSize = 100;
                reportColumns.DisplayOrder = 16;
                reportColumns.ColumnKey = "Publish";
                resultList.Add(reportColumns);

                // Last of the eighteen columns; a new column needs the next ID, the next
                // DisplayOrder and a matching case in GetReportFieldDisplayName.
                reportColumns = new ReportColumns();
                reportColumns.ColumnID = 18;
                reportColumns.ColumnName = Melrilix.Document.Ui.Resources.Common.GridHeader_Year;
                reportColumns.ColumnSize = 90;
                reportColumns.DisplayOrder = 17;
                reportColumns.ColumnKey = "Year";
                resultList.Add(reportColumns);
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }

            // Returns the full list of eighteen columns when nothing throws.
            return resultList;
        }

        /// <summary>
        /// To get field display name 
        /// </summary>
        /// <param name="fieldName">The field name.</param>
        public static string GetReportFieldDisplayName(string fieldName)
        {
            // Matches keys by exact, case-sensitive comparison, so a key such as "size" falls
            // through to the default case.
            switch (fieldName)
            {
                case "EntityType":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_EntityType;
                case "EntityName":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_EntityName;
                case "CreatedByUser":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_CreatedBy;
                case "FileName":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_DocTitle;
                case "Size":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_FileSize;
                case "Class":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_Class;
                case "Subclass":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_SubClass;
                case "ExpirationDate":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_ExpDate;
                case "CheckedOutUserName":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_CheckOutBy;
                // Same pairing as the column list: ModifiedByUser maps to the check-in-by header.
                case "ModifiedByUser":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_CheckInBy;
                case "CheckOutDate":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_CheckOutDate;
                case "CheckInDate":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_CheckInDate;
                // The key ExpectedCheckinDate maps to the Gridheader_ExpectedRtnDate resource.
                case "ExpectedCheckinDate":
                    return Melrilix.Document.Ui.Resources.Common.Gridheader_ExpectedRtnDate;
                case "DaysOverDue":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_DaysOverDue;
                case "RoutingSlipID":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_RoutingSlipId;
                case "Permanent":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_Permanent;
                case "Publish":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_Published;
                case "Year":
                    return Melrilix.Document.Ui.Resources.Common.GridHeader_Year;
                // Unknown keys come back unchanged; a null fieldName also reaches this case, so
                // null is returned.
                default:
                    return fieldName;
            }
        }
    }
}
