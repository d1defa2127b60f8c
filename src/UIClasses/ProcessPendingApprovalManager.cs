/*
 * Runs the approval workflow for files waiting in a client's portal queue. It reads the chosen
 * entity and its pending files from a data grid and builds PendingFile rows, using default
 * metadata for new files and stored metadata for files already imported. It then sends in-review,
 * reject and download requests to the document services. GetDataForApproval must run before
 * GetSelectedPendingFileList, because it fills the shared ProcessPendingApprovalFilesInfo with the
 * lookup lists, placeholder defaults, root folder and default metadata that each new file copies.
 * The methods that call services register a session strategy first and remove it in a finally
 * block. Errors are reported through the shared exception handlers and message boxes.
 */
using Melrilix.Document.Ui.Resources;
using Melrilix.ProSystemFx.Security.Sso.Session;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.Main;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Document.UI.DocumentCentral.Module.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Views;
using MELRILIX.Pfx.Document.BusinessEntities.Common;
using MELRILIX.Pfx.Document.Services;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.ClientService;
using MELRILIX.Pfx.Document.Services.FileService;
using DefaultMetadata = MELRILIX.Pfx.Document.Services.AdminService.DefaultMetadata;
using EntityType = MELRILIX.Pfx.Document.Services.AdminService.EntityType;
using Infragistics.Windows.DataPresenter;
using Microsoft.Practices.CompositeUI.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;
using ELDETEC.Axcess.Document.Services.SDK.Clients;

namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
    /// <summary>
    /// This class provides container for process pending approval operation
    /// </summary>
    public sealed class ProcessPendingApprovalManager : IDisposable
    {
        #region Private variables

        /// <summary>
        /// Used only to supply the WorkItem handed out with each DataForApproval, and it is the one
        /// field that Dispose releases.
        /// </summary>
        private MELRILIX.Document.UI.DocumentCentral.Views.PendingApprovalPresenter _presenter = null;
        /// <summary>
        /// State shared by every call on this instance: the user, the lookup lists, the session
        /// defaults, the fetched metadata and the pending file rows. Each GetDataForApproval call
        /// overwrites the lists and defaults in place. GetSelectedPendingFileList and the private
        /// helpers read them later.
        /// </summary>
        private ProcessPendingApprovalFilesInfo _processPendingApprovalFilesInfo = null;
        /// <summary>
        /// Registered with SessionManager for the span of each service operation. It is removed in
        /// a finally block, so it is unregistered whether the operation returns early, completes or
        /// throws.
        /// </summary>
        private SessionStrategy _sessionStrategy = null;
        /// <summary>
        /// Title used for the information and error boxes this class shows, except the download
        /// failure list, which has its own title.
        /// </summary>
        private string _errorMsgTitle = Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Title;
        
        #endregion

        /// <summary>
        /// The user is captured here and read again in GetDataForApproval, so a changed login is
        /// picked up on the next approval session.
        /// </summary>
        public ProcessPendingApprovalManager()
        {
            _presenter = new MELRILIX.Document.UI.DocumentCentral.Views.PendingApprovalPresenter();
            _processPendingApprovalFilesInfo = new ProcessPendingApprovalFilesInfo();
            _sessionStrategy = new SessionStrategy();
            _processPendingApprovalFilesInfo.User = DocumentHelper.GetUser();
        }

        /// <summary>
        /// Get Data For Approval. Datapresenter.SelctedRecord for entity / portal folder and data. SeletedItems for files.
        /// </summary>
        public DataForApproval GetDataForApproval(PFXDataGrid xamdatagrid)
        {
            // The active row may be an entity row or a child file row. Any record that is not a
            // DataRecord, or no active record at all, yields null, which tells the caller there is
            // nothing to process.
            DataRecord selectedRecord = xamdatagrid.ActiveRecord as DataRecord;
            if (selectedRecord == null)
            {
                return null;
            }

            // A child file row does not hold a PendingApprovalEntityInfo, so the entity is taken
            // from its parent row. If neither the row nor its parent holds one, the method returns
            // null.
            PendingApprovalEntityInfo pendingApprovalEntity = selectedRecord.DataItem as PendingApprovalEntityInfo;

            if (pendingApprovalEntity == null)
            {
                if (selectedRecord.ParentDataRecord == null)
                {
                    return null;
                }
                pendingApprovalEntity = selectedRecord.ParentDataRecord.DataItem as PendingApprovalEntityInfo;

                if (pendingApprovalEntity == null)
                {
                    return null;
                }
            }
            
            // If the clicked entity and selected record comes for the same entity then only allow tp show the pending files.
            foreach (Record selectedPendingFile in xamdatagrid.SelectedItems.Records)
            {
                // Every selected file row must belong to the chosen entity, checked by comparing
                // PortalIntID with the entity ID. For example, one selected file with PortalIntID
                // 7 while the entity ID is 5 cancels the whole request with null. Selected rows
                // whose item is not a FileSearchResult, such as entity rows, are skipped by the
                // check.
                FileSearchResult selectedFile = (selectedPendingFile as DataRecord).DataItem as FileSearchResult;
                if (selectedFile != null)
                {
                    if (selectedFile.PortalIntID != pendingApprovalEntity.ID)
                    {
                        return null;
                    }
                }
            }

            // The entity details come from the cache, keyed by the pending entity ID. The entity
            // type is fixed to Client, and the firm ID comes from the current user rather than
            // from the cache.
            PortalCustomEntity entityDetail = CacheManager.GetPortalCustomEntity(pendingApprovalEntity.ID);
            DataForApproval objDataForApproval = new DataForApproval();
            objDataForApproval.Entity = new Entity()
            {
                BusinessUnitGuid = entityDetail.BusinessUnitGuid,
                DisplayName = pendingApprovalEntity.Name,
                EntityGuid = entityDetail.EntityGuid,
                EntityIntID = entityDetail.EntityIntID,
                EntityType = EntityType.Client,
                FirmIntID = DocumentHelper.GetUser().FirmIntID,
                Name = pendingApprovalEntity.Name,
                OfficeGuid = entityDetail.OfficeGuid,
                EntityID = entityDetail.EntityID
            };

            // The entity info carries the FileSearchResultList that GetSelectedPendingFileList
            // turns into rows, and that the other public methods read again to find search results
            // by file GUID.
            objDataForApproval.PendingApprovalEntityInfo = pendingApprovalEntity;
            // The presenter's work item is passed along so that later metadata changes can be
            // broadcast on its event topics.
            objDataForApproval.WorkItem = this._presenter.WorkItem;
            // The user is refreshed before the loaders run. The service calls later read UserIntID
            // from this object.
            _processPendingApprovalFilesInfo.User = DocumentHelper.GetUser();
            // The order matters. The first two loaders fill the type and year lists with their
            // placeholders. LoadStorageAreaFoldersForClient sets the root EntityFolderDetail and
            // the storage flags. LoadClassSubclassForClient fills the classes.
            // ApplyDefaultMetadata reads the root folder's template IDs and searches all three
            // lists, so it has to run last.
            LoadDocumentTypesForFirm();
            LoadYearsForFirm();            
            LoadStorageAreaFoldersForClient(objDataForApproval.Entity);
            LoadClassSubclassForClient(objDataForApproval.Entity);
            //Method call to apply default metadata to the entity.
            ApplyDefaultMetadata(objDataForApproval);
            // The returned object holds the entity, the work item and the pending entity info, and
            // it is passed back into every other public method of this class.
            return objDataForApproval;
        }

        /// <summary>
        /// Returns the selected file list
        /// </summary>
        public ProcessPendingApprovalFilesInfo GetSelectedPendingFileList(DataForApproval _dataForApproval)
        {
            // Reset for each file inside the loop, so a mapping found for one file never carries
            // over to the next.
            TaxMapping taxMapping = null;
            TaxMappingList taxMappingList = null;            
            
            // Buffers passed by ref to FileServiceManager.ParseFolders. They are not reset between
            // files, so each call receives whatever the previous parsed file left in them.
            string selectedFolderPath = string.Empty;
            string selectedFolderImageURI = string.Empty;

            // The admin client is disposed before the loop starts. A null result is replaced below
            // by an empty list, so a missing mapping list means no file gets a mapping instead of
            // an exception.
            using (AdminServiceClient _client = new AdminServiceClient())
            {
                //Gets the list of tax mapping available for the firm.
                taxMappingList = _client.GetTaxMappingByFirmIntID();
            }

            if (taxMappingList == null)
            {
                taxMappingList = new TaxMappingList();
            }

            // Load all pending files
            _processPendingApprovalFilesInfo.PendingFileList = new PendingFileList();
            // Metadata is requested only for files with a non-zero FileIntID. A file whose GUID
            // appears in the result is treated as already imported. The list is also kept on the
            // shared state so that rejected files can later find their metadata. This method
            // depends on the defaults that GetDataForApproval set up.
            _processPendingApprovalFilesInfo.MetadataList = FileServiceManager.GetMetadataByFileGuids(_dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Where(f => f.FileIntID != 0).Select(@file => @file.FileGuid).ToBindingList<Guid>());
            // Each FileSearchResult produces exactly one PendingFile, added in the same order as
            // the search results. This replaces the PendingFileList created just above.
            _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.ForEach(
                delegate(FileSearchResult @file)
                {
                    PendingFile pendingFile;
                    // Clearing the mapping for each file keeps a previous match from applying to a
                    // file whose return code has no mapping.
                    taxMapping = null;

                    // If the file already has metadata then it is already imported to the system.
                    // Initialize only few properties
                    Metadata importedMetadataDetails = _processPendingApprovalFilesInfo.MetadataList.Where(m => m != null && m.FileGUID == file.FileGuid).SingleOrDefault();
                    // SingleOrDefault throws when the metadata list holds two entries for the same
                    // file GUID. A null result means the file is new and takes the session
                    // defaults.
                    if (importedMetadataDetails == null)
                    {
                        // New files start selected and editable. Their class, subclass, type and
                        // year IDs, keywords and flags all come from the session defaults, so
                        // every new file starts with the same values until a tax mapping changes
                        // them.
                        pendingFile = new PendingFile()
                        {
                            IsSelected = true,
                            IsEnabled = true,
                            FileName = @file.FileName,
                            FileGuid = @file.FileGuid,
                            SourceFileName = @file.FileName,
                            FileSize = @file.FileSize,
                            PortalFolderGuid = @file.FolderGuid,
                            ClassIntID = _processPendingApprovalFilesInfo.FileClass.ClassIntID,
                            SubclassIntID = _processPendingApprovalFilesInfo.FileSubclass.SubClassIntID,
                            FileTypeIntID = _processPendingApprovalFilesInfo.FileType.FileTypeIntID,
                            YearIntID = _processPendingApprovalFilesInfo.Year.YearIntID,
                            Keywords = _processPendingApprovalFilesInfo.Keywords,
                            IsPermanent = _processPendingApprovalFilesInfo.IsPermanent,
                            IsArchived = _processPendingApprovalFilesInfo.IsArchived
                        };

                        // A fresh EntityFolderDetail is copied field by field, so folder changes
                        // made to this file, such as ParseFolders replacing it below, never alter
                        // the shared default that the other files copy.
                        pendingFile.EntityFolderDetail = new EntityFolderDetail()
                        {
                            TemplateIntID = _processPendingApprovalFilesInfo.EntityFolderDetail.TemplateIntID,
                            FolderType = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderType,
                            Name = _processPendingApprovalFilesInfo.EntityFolderDetail.Name,
                            VirtualFolderPath = _processPendingApprovalFilesInfo.EntityFolderDetail.VirtualFolderPath,
                            FolderPath = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderPath,
                            FullFolderPath = _processPendingApprovalFilesInfo.EntityFolderDetail.FullFolderPath,
                            FolderColorFilePath = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderColorFilePath,
                            FolderLevel = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderLevel,
                            FolderImageFilePath = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderImageFilePath,
                            FolderGuid = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderGuid,
                            FolderTemplateDetailGUID = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderTemplateDetailGUID,
                            EntityFolderDetailIntID = _processPendingApprovalFilesInfo.EntityFolderDetail.EntityFolderDetailIntID
                        };
                        // Copies the session value that LoadStorageAreaFoldersForClient derived
                        // from the root folder type and the firm's extended storage flag.
                        pendingFile.IsExtendedFile = _processPendingApprovalFilesInfo.IsExtendedFile;

                        // If it is published from the portal then only apply the tax mapping functionality.
                        pendingFile.SourceApp = string.IsNullOrEmpty(@file.SourceAppInfo) ? "D" : @file.SourceAppInfo;
                        // IsPublishedFromPortalSDK is read after SourceApp is assigned, with an
                        // empty source treated as "D". Only files that pass this check are matched
                        // against tax mappings.
                        if (pendingFile.IsPublishedFromPortalSDK)
                        {
                            // The return code is the single character at index 2 of the name
                            // without its extension. For example, "ABC123.pdf" gives "C", and
                            // "AB.pdf" gives an empty code that matches no mapping.
                            string taxReturnCode = GetTaxReturnCodeFromFileName(pendingFile.SourceFileName);
                            // The match ignores case, so the code "c" finds a mapping whose
                            // ReturnTypeCd is "C". Two mappings with the same code make
                            // SingleOrDefault throw.
                            taxMapping = taxMappingList.SingleOrDefault(t => string.Equals(t.ReturnTypeCd, taxReturnCode, StringComparison.InvariantCultureIgnoreCase));

                            // Without a match the file keeps the session defaults. With a match, a
                            // positive DefaultStorage first replaces the folder detail using the
                            // entity's folder list, and then the mapping's class, type, year,
                            // flags and file name format are applied.
                            if (taxMapping != null)
                            {
                                // If it is published from the portal then only apply the tax mapping functionality.
                                if ((taxMapping.DefaultStorage ?? 0) > 0)
                                {
                                    // Parse the storage area folder details.
                                    pendingFile.EntityFolderDetail = FileServiceManager.ParseFolders(_dataForApproval.Entity.Name, _dataForApproval.Entity.EntityType, _processPendingApprovalFilesInfo.EntityFolderList, Guid.Empty, taxMapping.DefaultStorage ?? 0, ref selectedFolderPath, ref selectedFolderImageURI, string.Empty);
                                }

                                // Apply tax mappig for the file.
                                ApplyTaxMappingForTheFile(pendingFile, taxMapping, pendingFile.EntityFolderDetail, _dataForApproval.Entity);
                            }
                        }
                    }
                    else
                    {
                        // Already imported files show their stored metadata and cannot be edited
                        // (IsEnabled is false). Null type and year IDs become 0, and a missing
                        // folder GUID becomes Guid.Empty. Only the entity name and folder year
                        // fill the folder detail.
                        pendingFile = new PendingFile()
                        {
                            SourceApp = "D",
                            IsSelected = true,
                            IsEnabled = false,
                            FileName = @file.FileName,
                            FileGuid = @file.FileGuid,
                            ClassIntID = importedMetadataDetails.ClassIntID,
                            SubclassIntID = importedMetadataDetails.SubclassIntID,
                            FileTypeIntID = importedMetadataDetails.FileTypeIntID ?? 0,
                            YearIntID = importedMetadataDetails.YearIntID ?? 0,
                            IsPermanent = importedMetadataDetails.PermanentFlg,
                            IsArchived = importedMetadataDetails.IsArchiveFile,
                            ExpiryDate = importedMetadataDetails.ExpiryDate,
                            Keywords = importedMetadataDetails.Keyword,
                            EntityFolderDetail = new EntityFolderDetail()
                            {
                                Name = importedMetadataDetails.EntityName,
                                FolderGuid = importedMetadataDetails.FolderGUID ?? Guid.Empty,
                                FolderYearIntID = importedMetadataDetails.FolderYearIntID ?? 0,
                            }
                        };
                        // Storage category 'E' marks extended files, and category 'A' replaces the
                        // IsArchiveFile value set above. An imported file with IsArchiveFile true
                        // but category 'M' therefore ends with IsArchived false.
                        pendingFile.IsExtendedFile = importedMetadataDetails.StrgCategory == 'E';
                        pendingFile.IsArchived = importedMetadataDetails.StrgCategory == 'A';
                    }
                    // The upload time is the search result's modified date. The reviewer and
                    // review date are copied only for status "R", so rows with other statuses
                    // leave them unset.
                    pendingFile.UploadedOn = file.ModifiedDate;
                    if (file.FileStatus == "R")
                    {
                        pendingFile.InReviewBy = file.ReviewedUser;
                        pendingFile.InReviewDate = file.ReviewedOn;
                    }

                    // The firm's extended storage setting is copied onto every row, whether the
                    // file is new or imported.
                    pendingFile.IsExtendedStorageEnabled = _processPendingApprovalFilesInfo.IsExtendedStorageEnabled;
                    // The ID fields are resolved to the matching objects in the loaded lists, each
                    // of which holds a placeholder at index 0. A class ID with no match gets a new
                    // placeholder class holding one empty subclass, and FileSubclass points at
                    // that subclass.
                    pendingFile.FileClass = _processPendingApprovalFilesInfo.FileClassList.Where(c => c.ClassIntID == pendingFile.ClassIntID).SingleOrDefault();
                    if (pendingFile.FileClass == null)
                    {
                        pendingFile.FileClass = new FileClass()
                        {
                            Name = string.Empty,
                            Subclasses = new FileSubclassList() { new FileSubclass() { Name = string.Empty } }
                        };
                        pendingFile.FileSubclass = pendingFile.FileClass.Subclasses[0];
                    }
                    else
                    {
                        // When the class is found but its subclasses do not contain the subclass
                        // ID, FileSubclass stays null.
                        pendingFile.FileSubclass = pendingFile.FileClass.Subclasses.Where(s => s.SubClassIntID == pendingFile.SubclassIntID).SingleOrDefault();
                    }

                    // A type or year ID with no match in its list is replaced below by a new empty
                    // placeholder. This is not the instance already in the list, but it means
                    // later readers such as ConstructStateInfo always find non-null FileType and
                    // Year objects.
                    pendingFile.FileType = _processPendingApprovalFilesInfo.FileTypeList.Where(f => f.FileTypeIntID == pendingFile.FileTypeIntID).SingleOrDefault();
                    pendingFile.Year = _processPendingApprovalFilesInfo.YearList.Where(y => y.YearIntID == pendingFile.YearIntID).SingleOrDefault();
                    if (pendingFile.FileType == null)
                    {
                        pendingFile.FileType = new FileType() { Name = string.Empty };
                    }
                    if (pendingFile.Year == null)
                    {
                        pendingFile.Year = new Year() { Value = 0 };
                    }

                    // Rows are added only to the shared list. The grid sees them through the
                    // object returned below.
                    _processPendingApprovalFilesInfo.PendingFileList.Add(pendingFile);
                });

            // The shared object itself is returned, so any change the caller makes to it also
            // changes the state this manager reads later.
            return _processPendingApprovalFilesInfo;
        }
        /// <summary>
        /// Returns the passed pending files object instance
        /// </summary>
        /// <param name="gridPendingFiles"></param>
        /// <returns>IEnumerable interface instance</returns>
        public IEnumerable<PendingFile> GetSelectedPendingFiles(XamDataGrid gridPendingFiles)
        {
            // The query is deferred. Count() below, and every later enumeration by the caller,
            // read the grid's selection again at that moment instead of keeping a snapshot.
            IEnumerable<PendingFile> pendingFilesList = gridPendingFiles.SelectedItems.Records.Cast<Record>().Select(record => (PendingFile)((DataRecord)record).DataItem);
            
            // With zero or one selected rows, the active row takes priority. For example, a user
            // who selected row A and then clicked row B gets only B. With two or more selected
            // rows, the selection is returned and the active row is ignored.
            if (pendingFilesList.Count() <= 1 && gridPendingFiles.ActiveRecord != null)
            {
                DataRecord selectedRecord = gridPendingFiles.ActiveRecord as DataRecord;
                if (selectedRecord != null)
                {
                    PendingFile selectedFile = selectedRecord.DataItem as PendingFile;
                    if (selectedFile != null)
                    {
                        List<PendingFile> files = new List<PendingFile>() { selectedFile };
                        return files;
                    }
                }
            }

            return pendingFilesList;
        }

        /// <summary>
        /// Marks the file(s) as in-review
        /// </summary>
        /// <param name="pendingFiles">pending files</param>
        /// <param name="_dataForApproval"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public FileApprovalActionResultList MarkFilesAsInReview(IEnumerable<PendingFile> pendingFiles, DataForApproval _dataForApproval)
        {
            // The session strategy is registered before the empty check. The finally block removes
            // it on every path, including the early null return.
            try
            {
                RegisterSessionStrategy();
                // Null comes back both for empty input and for a failed service call, so the
                // return value alone does not tell the caller which one happened.
                if (pendingFiles == null || pendingFiles.Count() == 0)
                {
                    return null;
                }

                // The PfxCursorManager scope covers the service call and its error handling, and
                // ends before the finally block removes the session strategy.
                using (new PfxCursorManager())
                {
                    try
                    {
                        // Without distributed storage, the client is created from the
                        // "DocumentServiceEndpoint" configuration and receives the file GUIDs
                        // together with the entity, the in-review action and the current user's
                        // ID.
                        if (FileUploadHelper.IsDocumentDistributedStorageEnabled == false)
                        {
                            using (Pfx.Document.Services.FileService.DocumentServiceClient client = new Pfx.Document.Services.FileService.DocumentServiceClient("DocumentServiceEndpoint"))
                            {
                                return client.MarkAsInReview(pendingFiles.Select(f => f.FileGuid).ToBindingList<Guid>(),new FileApprovalActionData() { Entity = _dataForApproval.Entity.ToEntity(), Comments = string.Empty, EmailInfo = null, FileApprovalProcess = FileApprovalProcess.InReview, UserIntID = _processPendingApprovalFilesInfo.User.UserIntID });
                            }
                        }
                        else
                        {
                            // With distributed storage, the SDK DocServiceClient is used instead.
                            // It takes metadata rows rather than GUIDs, each carrying the file
                            // GUID, the entity type as a character, the entity GUID and storage
                            // category 'M'.
                            using (DocServiceClient client = new DocServiceClient())
                            {
                                //Constructed for v-tal for future use. For future use.
                                BaseList<Pfx.Document.Services.FileService.Metadata> metadataList = new
                                    BaseList<Pfx.Document.Services.FileService.Metadata>();
                                // The request and result types belong to different libraries. Each
                                // object is converted by serializing it to JSON and deserializing
                                // it into the other type. This relies on matching property names,
                                // and Json.NET skips properties the target type lacks by default.
                                pendingFiles.ForEach(f => metadataList.Add(new Pfx.Document.Services.FileService.Metadata() { FileGUID = f.FileGuid, EntityType = _dataForApproval.Entity.EntityType.ToChar(), EntityGuid = _dataForApproval.Entity.EntityGuid, StrgCategory = 'M' }));

                                // Since interfaces are same in other model, using serliaize/Deserialize.
                                return JsonConvert.DeserializeObject<FileApprovalActionResultList>(JsonConvert.SerializeObject(client.MarkAsInReview(JsonConvert.DeserializeObject<BaseList<Pfx.Document.BusinessEntities.Document.Metadata>>(JsonConvert.SerializeObject(metadataList)), JsonConvert.DeserializeObject<Pfx.Document.BusinessEntities.Document.FileApprovalActionData>(JsonConvert.SerializeObject(new FileApprovalActionData() { Entity = _dataForApproval.Entity.ToEntity(), Comments = string.Empty, EmailInfo = null, FileApprovalProcess = FileApprovalProcess.InReview, UserIntID = _processPendingApprovalFilesInfo.User.UserIntID })))));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Both handlers run in turn: the exception goes to the shared exception
                        // service, then a message with the add-document-failed resource text and
                        // code 1052 is shown. The exception is not rethrown, and the method
                        // returns null below.
                        PfxExceptionService.HandleUIException(ex);
                        //Display error message.
                        DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.PendingApproval_Msg_AddDocumentFalied, 1052);
                    }
                    return null;
                }
            }
            finally
            {
                UnRegisterSessionStrategy();
            }
        }
        
        /// <summary>
        /// Downloads the existing copy for the file
        /// </summary>
        /// <param name="pendingFiles">pending files</param>
        /// <param name="_dataForApproval"></param>
        public void DownloadExistingCopy(IEnumerable<PendingFile> pendingFiles, DataForApproval _dataForApproval)
        {
            // Null or empty input returns before DownloadFiles, which calls First() and so needs
            // at least one item.
            if (pendingFiles == null || pendingFiles.Count() == 0)
            {
                return;
            }

            // Passing true asks the service for the unapproved version held in the portal. For a
            // single file, DownloadFiles then saves it read-only and opens it.
            DownloadFiles(pendingFiles, true, _dataForApproval);
        }

        /// <summary>
        /// Downloads the previous copy of the file
        /// </summary>
        /// <param name="pendingFiles">pending files</param>
        /// <param name="_dataForApproval"></param>
        public void DownloadPreviousCopy(IEnumerable<PendingFile> pendingFiles, DataForApproval _dataForApproval)
        {
            if (pendingFiles == null || pendingFiles.Count() == 0)
            {
                return;
            }

            // Passing false clears DownloadUnApprovedVersionFromPortal. A single downloaded file
            // is then neither made read-only nor opened, and a success prompt appears if the user
            // option asks for one.
            DownloadFiles(pendingFiles, false, _dataForApproval);
        }

        /// <summary>
        /// Requests the clarification support for selected file.
        /// </summary>
        /// <param name="pendingFile">pending file</param>
        /// <param name="_dataForApproval"></param>
        public void RequestForClarification(PendingFile pendingFile, DataForApproval _dataForApproval)
        {
            // Only one file is handled. A null file ends the call without showing anything.
            if (pendingFile == null)
            {
                return;
            }

            // The clarification targets the search result with the same file GUID. If the GUID is
            // not in the entity's list, the call ends silently. Duplicate GUIDs make
            // SingleOrDefault throw.
            FileSearchResult fileSearchResult = _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Where(f => f.FileGuid == pendingFile.FileGuid).SingleOrDefault();
            if (fileSearchResult == null)
            {
                return;
            }

            using (new PfxCursorManager())
            {
                // The contact address is the search result's ModifiedUser. The portal ID and file
                // GUID identify the file for the dialog.
                DataForRequestClarification dataForClarification = new DataForRequestClarification()
                {
                    FileGuid = fileSearchResult.FileGuid,
                    UserEmailAddress = fileSearchResult.ModifiedUser,
                    PortalIntID = fileSearchResult.PortalIntID
                };

                // The dialog is modal and is disposed once it closes. Nothing is reported back to
                // the caller.
                using (RequestClarification requestClarification = new RequestClarification(dataForClarification))
                {
                    requestClarification.ResizeMode = System.Windows.ResizeMode.NoResize;
                    requestClarification.Icon = (ImageSource)DocumentHelper.GetApplicationIcon();
                    // Do not set owner

                    requestClarification.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Displays the Reason for rejection and after the forms gets closed rejects the file
        /// </summary>
        /// <param name="pendingFiles">pending files</param>
        /// <param name="_dataForApproval"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public FileApprovalActionResultList RejectFiles(IEnumerable<PendingFile> pendingFiles, DataForApproval _dataForApproval)
        {
            try
            {
                // Registered before the reason dialog opens, so the strategy stays registered
                // while the user types. The finally block removes it even when the dialog is
                // cancelled.
                RegisterSessionStrategy();
                if (pendingFiles == null || pendingFiles.Count() == 0)
                {
                    return null;
                }

                // Filled from the dialog and sent as the Comments of the approval action data.
                string comments = string.Empty;
                
                // Display reject form where user has to enter the reason for rejection
                using (ReasonForReject reasonForReject = new ReasonForReject())
                {
                    // The dialog is modal. A cancel returns null before any service call is made.
                    reasonForReject.ShowDialog();

                    if (reasonForReject.IsCancelled)
                    {
                        return null;
                    }

                    comments = reasonForReject.ReasonForRejection;
                }

                using (new PfxCursorManager())
                {
                    try
                    {
                        // This follows the same two service paths as MarkFilesAsInReview,
                        // differing only in the Reject call and the entered reason.
                        if (FileUploadHelper.IsDocumentDistributedStorageEnabled == false)
                        {
                            using (Pfx.Document.Services.FileService.DocumentServiceClient client = new Pfx.Document.Services.FileService.DocumentServiceClient("DocumentServiceEndpoint"))
                            {
                                return client.Reject(pendingFiles.Select(f => f.FileGuid).ToBindingList<Guid>(), new FileApprovalActionData() { Entity = _dataForApproval.Entity.ToEntity(), Comments = comments, EmailInfo = null, FileApprovalProcess = FileApprovalProcess.InReview, UserIntID = _processPendingApprovalFilesInfo.User.UserIntID });
                            }
                        }
                        else
                        {
                            using (DocServiceClient client = new DocServiceClient())
                            {
                                //Constructed for v-tal for future use. For future use.
                                BaseList<Pfx.Document.Services.FileService.Metadata> metadataList = new
                                    BaseList<Pfx.Document.Services.FileService.Metadata>();
                                // Each file becomes a metadata row with storage category 'M', and
                                // the rows and the action data are converted through JSON exactly
                                // as in MarkFilesAsInReview.
                                pendingFiles.ForEach(f => metadataList.Add(new Pfx.Document.Services.FileService.Metadata() { FileGUID = f.FileGuid, EntityType = _dataForApproval.Entity.EntityType.ToChar(), EntityGuid = _dataForApproval.Entity.EntityGuid, StrgCategory = 'M' }));

                                // Since interfaces are same in other model, using serliaize/Deserialize.
                                return JsonConvert.DeserializeObject<FileApprovalActionResultList>(JsonConvert.SerializeObject(client.Reject(JsonConvert.DeserializeObject<BaseList<Pfx.Document.BusinessEntities.Document.Metadata>>(JsonConvert.SerializeObject(metadataList)), JsonConvert.DeserializeObject<Pfx.Document.BusinessEntities.Document.FileApprovalActionData>(JsonConvert.SerializeObject(new FileApprovalActionData() { Entity = _dataForApproval.Entity.ToEntity(), Comments = comments, EmailInfo = null, FileApprovalProcess = FileApprovalProcess.InReview, UserIntID = _processPendingApprovalFilesInfo.User.UserIntID })))));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are reported the same way as for marking in review: both
                        // handlers, the same resource text and the same code. The method then
                        // returns null.
                        PfxExceptionService.HandleUIException(ex);
                        //Display error message.
                        DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.PendingApproval_Msg_AddDocumentFalied, 1052);
                    }

                    return null;
                }
            }
            finally 
            {
                UnRegisterSessionStrategy();            
            }
        }

        /// <summary>
        /// Preview the selected file
        /// </summary>
        /// <param name="pendingFiles">pending files</param>
        /// <param name="_dataForApproval"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void PreviewFile(IEnumerable<PendingFile> pendingFiles, DataForApproval _dataForApproval)
        {
            // Any failure while building the state or previewing is reported through both handlers
            // and is not rethrown to the caller.
            try
            {
                MELRILIX.Document.UI.DocumentCentral.Interface.Entities.StateInfo info = new MELRILIX.Document.UI.DocumentCentral.Interface.Entities.StateInfo();
                info = ConstructStateInfo(pendingFiles, _dataForApproval);         
                // The built state holds exactly one document, so only one file is previewed even
                // when several are passed in.
                FilePreviewManager.PreviewFile(info, true, false);
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                //Display error message.
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.PendingApproval_Msg_AddDocumentFalied, 1052);
            }
        }

        /// <summary>
        /// Function to Construct Stateinfo from Preview
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public StateInfo ConstructStateInfo(IEnumerable<PendingFile> pendingFiles, DataForApproval _dataForApproval)
        {
            // Only the last file enumerated is used. For a list [A, B] the loop leaves B. With an
            // empty list, the new PendingFile created here is used.
            PendingFile pendingFile = new PendingFile();
            foreach (PendingFile pendingFile1 in pendingFiles)
            {
                pendingFile = pendingFile1;
            }
            // The state asks for an Open operation for the current user, on a single Metadata row
            // built from the entity and the chosen file.
            StateInfo info = new StateInfo();
            info.MenuOperation = ContextMenuOperations.Open;
            info.CurrentUser = DocumentHelper.GetUser();
            info.Documents = new MetadataList();
            Metadata _metadataProperty = new Metadata();
            _metadataProperty.BusinessUnitGuid = _dataForApproval.Entity.BusinessUnitGuid;
            _metadataProperty.EntityGuid = _dataForApproval.Entity.EntityGuid;
            _metadataProperty.EntityID = _dataForApproval.Entity.EntityID;
            _metadataProperty.EntityIntID = _dataForApproval.Entity.EntityIntID;
            _metadataProperty.EntityName = _dataForApproval.Entity.Name;
            _metadataProperty.FirmIntID = _dataForApproval.Entity.FirmIntID;
            _metadataProperty.OfficeGuid = _dataForApproval.Entity.OfficeGuid;
            _metadataProperty.FileGUID = pendingFile.FileGuid;
            _metadataProperty.Name = pendingFile.FileName;
            // FileType is read without a null check. The created and updated times copied below
            // come from the file type object, not from the file.
            _metadataProperty.FileTypeIntID = pendingFile.FileType.FileTypeIntID;
            _metadataProperty.FileTypeName = pendingFile.FileType.Name;
            _metadataProperty.CreatedDtTm = pendingFile.FileType.CreatedDtTm;
            _metadataProperty.LastUpdatedDtTm = pendingFile.FileType.LastUpdatedDtTm;
            _metadataProperty.PortalFolderGuid = pendingFile.PortalFolderGuid;
            _metadataProperty.PermanentFlg = pendingFile.IsPermanent;
            _metadataProperty.YearIntID = pendingFile.YearIntID;
            _metadataProperty.ClassIntID = pendingFile.ClassIntID;
            _metadataProperty.SubclassIntID = pendingFile.SubclassIntID;
            _metadataProperty.FileSize = pendingFile.FileSize;
            _metadataProperty.IsExtendedFile = pendingFile.IsExtendedFile;
            _metadataProperty.IsExtendedStorageEnabled = pendingFile.IsExtendedStorageEnabled;
            // The document list holds this single entry, which FilePreviewManager receives through
            // the state.
            info.Documents.Add(_metadataProperty);
            return info;
        }

                
        #region Private Methods

        /// <summary>
        /// Shows one error box for each failed result, with the service message resolved through
        /// GetServiceResourceMessage.
        /// </summary>
        private void DisplayInLineErrorsInGrid(FileApprovalActionResultList fileApprovalActionResultList, FileApprovalProcess fileApprovalProcess)
        {
            List<FaultRecords> faultRecordList = new List<FaultRecords>();

            fileApprovalActionResultList.Where(r => r.Result == Result.Failure).ForEach((erredFile) =>
                {
                    PFXMessageBox.Show(erredFile.ErrorMessage.GetServiceResourceMessage(), PFXMessageBoxType.Error);
                });

            if (PortalServerMonitor.IsPortalServerAvailable && faultRecordList.Count > 0)
            {
                // The summary text depends on the action. Approve, in-review and reject each have
                // their own resource, and any other action keeps the generic resolve text.
                string message = Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_Resolve;

                if (fileApprovalProcess == FileApprovalProcess.Approve)
                {
                    message = Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_ResolveToApproveSelectedFile;
                }
                else if (fileApprovalProcess == FileApprovalProcess.InReview)
                {
                    message = Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_ResolveToInReviewSelectedFile;
                }
                else if (fileApprovalProcess == FileApprovalProcess.Reject)
                {
                    message = Melrilix.Document.Ui.Resources.Central.ProcessPendingApproval_ResolveToRejectSelectedFiles;
                }

                PFXMessageBox.ShowCustomMessageBox(_errorMsgTitle, Melrilix.Document.Ui.Resources.Central.ProcessPendingApproval_Msg_ProbleminOneMoreField,
                   message, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, string.Empty, string.Empty, 1, null, PFXMessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Updates local state after a batch action. For in-review results, the row and the search
        /// result are marked as reviewed by the current user with a UTC timestamp. For approve and
        /// reject results, the file is removed from both lists and the updated metadata is
        /// published.
        /// </summary>
        private void ProcessSuccessFiles(FileApprovalActionResultList fileApprovalActionResultList, FileApprovalProcess fileApprovalProcess, DataForApproval _dataForApproval)
        {
            int successFileCount = 0;
            // Process success records and remove record from collection
            if (fileApprovalProcess == FileApprovalProcess.InReview)
            {
                fileApprovalActionResultList.Where(r => r.Result == Result.Success).ForEach(
                (result) =>
                {
                    successFileCount++;
                    // Both the grid row and its search result are updated, because
                    // GetSelectedPendingFileList rebuilds rows from the search results and reads
                    // the "R" status and reviewer from them.
                    PendingFile pendingFile = _processPendingApprovalFilesInfo.PendingFileList.Where(f => f.FileGuid == result.FileGuid).SingleOrDefault();
                    pendingFile.InReviewBy = _processPendingApprovalFilesInfo.User.EmailAddress;
                    pendingFile.InReviewDate = DateTime.Now.ToUniversalTime();

                    FileSearchResult fileSearchResult = _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Where(f => f.FileGuid == result.FileGuid).SingleOrDefault();
                    fileSearchResult.FileStatus = "R";
                    fileSearchResult.ReviewedUser = _processPendingApprovalFilesInfo.User.EmailAddress;
                    fileSearchResult.ReviewedOn = DateTime.Now.ToUniversalTime();
                });
            }
            else if (fileApprovalProcess == FileApprovalProcess.Approve || fileApprovalProcess == FileApprovalProcess.Reject)
            {
                fileApprovalActionResultList.Where(r => r.Result == Result.Success).ForEach(
            (result) =>
            {
                successFileCount++;
                // Removing the file from FileSearchResultList keeps it out of later
                // GetSelectedPendingFileList calls. The file count set after the loop is taken
                // from this list.
                FileSearchResult fileSearchResult = _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Where(f => f.FileGuid == result.FileGuid).SingleOrDefault();
                _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Remove(fileSearchResult);

                PendingFile pendingFileToRemove = _processPendingApprovalFilesInfo.PendingFileList.Where(p => p.FileGuid == result.FileGuid).SingleOrDefault();
                //Remove from the portal queue.
                _processPendingApprovalFilesInfo.PendingFileList.Remove(pendingFileToRemove);

                if (fileApprovalProcess == FileApprovalProcess.Approve)
                {
                    // Approved files broadcast the metadata the service returned. Rejected files
                    // use the metadata fetched earlier, so a rejected file that was never imported
                    // has no entry and fires no event.
                    if (result.ApprovedMetadata != null)
                    {
                        // The status is set to 'I' before the metadata is handed to the other
                        // screens.
                        result.ApprovedMetadata.FileStatus = 'I'; 
                        UpdateMetadataInOtherScreens(result.ApprovedMetadata, _dataForApproval);
                    }
                }
                else if (fileApprovalProcess == FileApprovalProcess.Reject)
                {
                    Metadata metadata = _processPendingApprovalFilesInfo.MetadataList.Where(m => m != null && m.FileGUID == result.FileGuid).SingleOrDefault();
                    if (metadata != null)
                    {
                        metadata.FileStatus = 'I';
                        metadata.LastUpdatedDtTm = DateTime.Now.ToUniversalTime();
                        metadata.LastUpdatedBy = _processPendingApprovalFilesInfo.User.UserIntID;
                        metadata.LastUpdatedUserName = _processPendingApprovalFilesInfo.User.UserID;
                        //Updates the metadata in other screens.
                        UpdateMetadataInOtherScreens(metadata, _dataForApproval);
                    }
                }
            });
            }

            // This will refresh the grid count
            _dataForApproval.PendingApprovalEntityInfo.FileCount = _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Count;

            // For approve and in-review, the singular resource is used only when exactly one file
            // succeeded, so zero successes show the plural text. An action other than the three
            // leaves the message empty.
            string msg = string.Empty;
            if (fileApprovalProcess == FileApprovalProcess.Approve)
            {
                msg = successFileCount == 1 ? Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_ApproveSuccess :
                    Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_ApproveSuccessFiles;
            }
            else if (fileApprovalProcess == FileApprovalProcess.InReview)
            {
                msg = successFileCount == 1 ? Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_InReviewSuccess :
                    Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_InReviewSuccessFiles;
            }
            else if (fileApprovalProcess == FileApprovalProcess.Reject)
            {
                msg = successFileCount == 1 ? Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_RejectSuccess :
                     Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_RejectSuccess;
            }
            ExceptionHelper.DisplayInformationMessage(_errorMsgTitle, msg);
        }

        /// <summary>
        /// Publishes on the work item's "DocumentAdded" topic with global scope, passing the
        /// metadata as event data. Nothing fires when the metadata or the work item is null.
        /// </summary>
        private void UpdateMetadataInOtherScreens(Metadata metadata, DataForApproval _dataForApproval)
        {
            if (metadata != null && _dataForApproval.WorkItem != null)
            {
                _dataForApproval.WorkItem.EventTopics["DocumentAdded"].Fire(this, new DataEventArgs<Pfx.Document.Services.FileService.Metadata>(metadata), _dataForApproval.WorkItem, Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global);
            }
        }

        private void RegisterSessionStrategy()
        {
            // Register and Remove are both called on the instance returned by
            // SessionManager.Instance(), with the same strategy object, so every Register has a
            // matching Remove.
            SessionManager.Instance().Register(_sessionStrategy);
        }

        private void UnRegisterSessionStrategy()
        {
            SessionManager.Instance().Remove(_sessionStrategy);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DownloadFiles(IEnumerable<PendingFile> pendingFiles, bool downloadUnApprovedVersionFromPortal, DataForApproval _dataForApproval)
        {
            try
            {
                // Registered inside the try, so the outer finally removes it even when the user
                // cancels the folder choice and the method returns early.
                RegisterSessionStrategy();
                // The file count decides the whole flow. One file is saved under a file name the
                // user chooses. Several files are delivered as one renamed zip in a folder the
                // user chooses.
                bool isSingleFileDownload = (pendingFiles.Count() == 1);
                string saveFilePath = string.Empty;
                string destZipFilePath = string.Empty;

                // First() throws on an empty sequence. The public entry points return earlier for
                // empty input.
                PendingFile singleFile = pendingFiles.First();
                if (isSingleFileDownload)
                {
                    // For one file, the destination folder is the directory part of the chosen
                    // path, for example C:\Docs\a.pdf gives C:\Docs. A path that
                    // Path.GetDirectoryName rejects becomes an empty string.
                    saveFilePath = FileServiceManager.GetFilePathFromUser(singleFile.FileName);
                    destZipFilePath = GetDirectoryName(saveFilePath);
                }
                else
                {
                    destZipFilePath = FileServiceManager.GetFolderPathFromUser(Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_DownloadSelectedFile);
                }

                // An empty, missing or inaccessible folder ends the method before any service
                // call, with no message.
                if (DirectoryExists(destZipFilePath) == false)
                {
                    return;
                }

                using (new PfxCursorManager())
                {
                    // These are declared outside the try so the cleanup in the finally block can
                    // remove whatever was created before a failure.
                    string zipFileNameWithFolderPath = string.Empty;
                    string zipFileNameWithOutFolderPath = string.Empty;
                    string tempUnZipFolderPath = string.Empty;
                    FileDownloadResultInfo fileDownloadResultInfo = null;

                    try
                    {
                        using (Pfx.Document.Services.FileService.DocumentServiceClient client = new Pfx.Document.Services.FileService.DocumentServiceClient("DocumentServiceEndpoint"))
                        {
                            // UseFileNameForCompression is set only for multi-file downloads.
                            // Permission checks and audit entries are requested for every
                            // download. Exceptions from the service are not caught in this method;
                            // they reach the caller after cleanup.
                            fileDownloadResultInfo = client.DownloadFiles(pendingFiles.Select(f => f.FileGuid).ToBindingList<Guid>(), new FileDownloadData() { DownloadUnApprovedVersionFromPortal = downloadUnApprovedVersionFromPortal, UseFileNameForCompression = !isSingleFileDownload, CheckPermission = true, WriteFileAudit = true });
                        }

                        // Show failed message for the files that are present in the service.
                        if (fileDownloadResultInfo.FileDownloadResults.Any(r => r.Result == Result.Failure))
                        {
                            // Failed files are listed one per line as "name : [message]". The name
                            // comes from the returned metadata, or else from the matching pending
                            // file. One call can both fail some files and succeed others, so both
                            // messages may appear.
                            string fileName = string.Empty;
                            StringBuilder failureMessage = new StringBuilder();
                            failureMessage.AppendLine(Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_FailedtoDownload).AppendLine();
                            fileDownloadResultInfo.FileDownloadResults.Where(r => r.Result == Result.Failure).ForEach((result) =>
                                {
                                    if (result.Metadata != null)
                                    {
                                        fileName = result.Metadata.Name;
                                    }
                                    else
                                    {
                                        fileName = pendingFiles.Where(d => d.FileGuid == result.FileGuid).SingleOrDefault().FileName;
                                    }
                                    failureMessage.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} : [{1}]", fileName, result.ErrorMessage.GetServiceResourceMessage()));
                                });

                            ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Common.Msg_Title_Download, failureMessage.ToString());
                        }

                        // Show successful message for the files that are present in the service.
                        if (fileDownloadResultInfo.FileDownloadResults.Any(r => r.Result == Result.Success))
                        {
                            // Successful files arrive as a zip on the service side. Without a zip,
                            // nothing is written locally even when some results report success.
                            if (fileDownloadResultInfo.HasZipFile)
                            {
                                // The zip keeps its service-side file name and is first written
                                // straight into the destination folder. Its bare name is also used
                                // later to delete the server copy.
                                zipFileNameWithOutFolderPath = Path.GetFileName(fileDownloadResultInfo.ZipFilePath);
                                zipFileNameWithFolderPath = Path.Combine(destZipFilePath, zipFileNameWithOutFolderPath);
                               
                                // The zip is copied in chunks until Read returns 0, flushing after
                                // each write. FileMode.Create overwrites an existing file with the
                                // same name.
                                using (Stream fileContentStream = FileServiceManager.DownloadDocument(fileDownloadResultInfo.ZipFilePath, null))
                                {
                                    using (Stream outStream = File.Open(zipFileNameWithFolderPath, FileMode.Create, FileAccess.Write, FileShare.None))
                                    {
                                        byte[] bytes = new byte[MELRILIX.Document.UI.Common.Constants.MessageConstants.ChunkSize];
                                        int count;
                                        while ((count = fileContentStream.Read(bytes, 0, bytes.Length)) != 0)
                                        {
                                            outStream.Write(bytes, 0, count);
                                            outStream.Flush();
                                        }
                                    }
                                }

                                //Save the folder where zip file will be expanded.
                                string sourceFilePath = string.Empty;
                                string fileName = string.Empty;
                                string destFilePath = string.Empty;
                                if (isSingleFileDownload)
                                {
                                    // The single file is unzipped to a temporary folder. There its
                                    // entry is named by the file GUID plus the original extension,
                                    // for example "<guid>.pdf" for "report.pdf", which is then
                                    // copied to the chosen path.
                                    tempUnZipFolderPath = CommonHelper.UnZipFiles(zipFileNameWithFolderPath);

                                    string saveFileName = singleFile.FileGuid + Path.GetExtension(singleFile.FileName);
                                    sourceFilePath = Path.Combine(tempUnZipFolderPath, saveFileName);
                                    destFilePath = saveFilePath;

                                    // An existing destination file has its read-only attribute
                                    // cleared before deletion, because File.Delete fails on
                                    // read-only files. This also covers a copy that an earlier
                                    // download left read-only.
                                    if (File.Exists(destFilePath))
                                    {
                                        File.SetAttributes(destFilePath, File.GetAttributes(destFilePath) & ~FileAttributes.ReadOnly);
                                        File.Delete(destFilePath);
                                    }

                                    //Copy the destination file to the temp folder location.
                                    File.Copy(sourceFilePath, destFilePath);

                                    // The unapproved portal version is saved read-only and opened
                                    // with the shell's default handler. The other version only
                                    // shows a success prompt, and only if the user option asks for
                                    // one.
                                    if (downloadUnApprovedVersionFromPortal)
                                    {
                                        //Make the tax document readonly
                                        File.SetAttributes(destFilePath, File.GetAttributes(destFilePath) | FileAttributes.ReadOnly);
                                        //Open the destination location of tax documents
                                        Process.Start(new ProcessStartInfo(destFilePath) { UseShellExecute = true });
                                    }
                                    else
                                    {
                                        if (CacheManager.GetUserOption().IsShowSuccessPrompt)
                                        {
                                            ExceptionHelper.DisplayInformationMessage(_errorMsgTitle, Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_DownloadSuccess);
                                        }
                                    }
                                }
                                else
                                {
                                    sourceFilePath = zipFileNameWithFolderPath;
                                    // For example, an entity named "Entity1" with EntityID "100"
                                    // gives "100-Entity1-", then the pending-approval resource
                                    // text, an underscore, a 14-digit timestamp and ".zip".
                                    fileName = string.Format(CultureInfo.CurrentCulture, "{0}-{1}_{2}.zip", _dataForApproval.Entity.Name, Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_FilesPendingApproval, DateTime.Now.ToString("yyyyMMddhhmmss", CultureInfo.CurrentCulture));

                                    //Update the zip file name with entity Id if its not null.
                                    if (!string.IsNullOrEmpty(_dataForApproval.Entity.EntityID))
                                    {
                                        fileName = _dataForApproval.Entity.EntityID + "-" + fileName;
                                    }

                                    // The final name comes from GetNextAvailableFileName for the
                                    // destination folder. The local zip is moved to that name, so
                                    // the cleanup below no longer finds it at the original path.
                                    destFilePath = Path.Combine(destZipFilePath, FileServiceManager.GetNextAvailableFileName(destZipFilePath, fileName));

                                    File.Move(sourceFilePath, destFilePath);

                                    if (CacheManager.GetUserOption().IsShowSuccessPrompt)
                                    {
                                        ExceptionHelper.DisplayInformationMessage(_errorMsgTitle, Melrilix.Document.Ui.Resources.Common.FileServiceManager_Msg_Filesdownloadedsuccessfully);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Cleanup runs even after errors. It deletes the local zip if it is still
                        // at its original path, deletes the temporary unzip folder, then asks the
                        // "DocumentFileTransferServiceEndpoint" client to delete the server-side
                        // zip by name. A failure in one step skips the steps after it, and the
                        // exception is swallowed here.
                        try
                        {
                            // Delete the un zipped folder only if the zip file is available in the hard disk.
                            if (File.Exists(zipFileNameWithFolderPath))
                            {
                                File.Delete(zipFileNameWithFolderPath);
                            }

                            if (Directory.Exists(tempUnZipFolderPath))
                            {
                                Directory.Delete(tempUnZipFolderPath, true);
                            }

                            using (Pfx.Document.Services.FileService.DocumentServiceClient fileClient = new Pfx.Document.Services.FileService.DocumentServiceClient("DocumentFileTransferServiceEndpoint"))
                            {
                                fileClient.DeleteCompressedDocument(zipFileNameWithOutFolderPath);
                            }
                        }
                        catch
                        {
                            //Just lets the files do not get deleted which belongs to temporary location.
                        }
                    }
                }
            }
            finally
            {
                // Runs after the cleanup, so the session strategy is removed even when an
                // exception from the download is on its way to the caller.
                UnRegisterSessionStrategy();
            }
        }


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private string GetDirectoryName(string filePath)
        {
            try
            {
                // Returns empty for any path that Path.GetDirectoryName rejects, so a bad path
                // ends up as a missing folder in DirectoryExists instead of an exception.
                return Path.GetDirectoryName(filePath);
            }
            catch
            {
                return string.Empty;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool DirectoryExists(string folderPath)
        {
            try
            {
                // Returns false instead of throwing, so an invalid folder path simply ends the
                // download.
                return Directory.Exists(folderPath);
            }
            catch
            {
                return false;
            }
        }


        #region Apply Tax Mapping

        private string GetTaxReturnCodeFromFileName(string fileName)
        {
            //Gets the file name without extension.
            string fileNameWithExtension = Path.GetFileNameWithoutExtension(fileName);
            // A name with no characters before its extension, or a null or empty name, gives an
            // empty code.
            if (string.IsNullOrEmpty(fileNameWithExtension))
            {
                return string.Empty;
            }

            //Tax return type code has length of 1 and after state-code(two letters) and before year(four letters).
            if (fileNameWithExtension.Length < 3)
            {
                return string.Empty;
            }

            // This assumes the name starts with at least three characters. For example, "XYZ" and
            // "XYZ123" both give "Z".
            return fileNameWithExtension.Substring(2, 1);
        }

        /// <summary>
        /// Overrides the file's defaults with the tax mapping. The class is set only when
        /// DefaultClass matches a loaded class, and the subclass only when DefaultSubClass is found
        /// within that class. The type is set when DocumentType matches. The year is set when the
        /// year parsed from the file name equals a DisplayYear. A null mapping ID is treated as 0.
        /// </summary>
        private void ApplyTaxMappingForTheFile(PendingFile pendingFile, TaxMapping taxMapping, EntityFolderDetail entityFolderDetail, Entity entity)
        {
            FileClass fileClass = _processPendingApprovalFilesInfo.FileClassList.Where(c => c.ClassIntID == (taxMapping.DefaultClass ?? 0)).SingleOrDefault();
            if (fileClass != null)
            {
                pendingFile.ClassIntID = fileClass.ClassIntID;
                pendingFile.FileClass = fileClass;
                FileSubclass fileSubclass = fileClass.Subclasses.Where(s => s.SubClassIntID == (taxMapping.DefaultSubClass ?? 0)).SingleOrDefault();
                if (fileSubclass != null)
                {
                    pendingFile.SubclassIntID = fileSubclass.SubClassIntID;
                    pendingFile.FileSubclass = fileSubclass;
                }
            }

            FileType fileType = _processPendingApprovalFilesInfo.FileTypeList.Where(f => f.FileTypeIntID == (taxMapping.DocumentType ?? 0)).SingleOrDefault();
            if (fileType != null)
            {
                pendingFile.FileTypeIntID = fileType.FileTypeIntID;
                pendingFile.FileType = fileType;
            }

            // The return year is parsed from the current file name, before the renaming further
            // down replaces it.
            string taxReturnYear = CommonHelper.GetReturnYearFromFileName(pendingFile.FileName, false);
            Year year = _processPendingApprovalFilesInfo.YearList.Where(y => y.DisplayYear == taxReturnYear).SingleOrDefault();
            if (year != null)
            {
                pendingFile.YearIntID = year.YearIntID;
                pendingFile.Year = year;                
            }

            // The permanent flag, keywords and archive flag are taken from the mapping
            // unconditionally, even when they are empty or false.
            pendingFile.IsPermanent = taxMapping.PermanentFlg;
            // The expiry date is calculated after the class, subclass and year are applied,
            // because it reads the retention from FileSubclass and the year from Year. Passing
            // false leaves the mapping's permanent flag in place.
            CalculateExpiryDate(pendingFile, false);

            pendingFile.Keywords = taxMapping.Keywords;
            pendingFile.IsArchived = taxMapping.ArchiveFlg;

            //Updates the filename based on file name format.
            //If file name format is null or empty then it maintains default behavior.
            if (taxMapping.FileNameFormat != null && taxMapping.FileNameFormat.Trim().Length > 0 && entity != null)
            {
                // Each placeholder in FileNameFormat is replaced and the original extension is
                // added back. For example, the format "{Client ID}_{Entity Name}" with EntityID
                // "100", entity "Entity1" and file "ABC.pdf" becomes "100_Entity1.pdf". The
                // version and copy name are parsed from the old name, and a null EntityID or Year
                // becomes empty text.
                pendingFile.FileName = taxMapping.FileNameFormat.Replace("{Client ID}", entity.EntityID == null ? string.Empty : entity.EntityID)
                    .Replace("{Entity Name}", entity.Name)
                    .Replace("{Tax Client Type}", taxMapping.ReturnTypeName)
                   .Replace("{Return Year}", pendingFile.Year == null ? string.Empty : pendingFile.Year.DisplayYear)
                    .Replace("{Return Version}", CommonHelper.GetReturnVersionFromFileName(pendingFile.FileName, false))
                    .Replace("{Acct-Govt-Clnt}", CommonHelper.GetTaxCopyNameFromFileName(pendingFile.FileName, false)) +
                    Path.GetExtension(pendingFile.FileName);
            }
        }

        /// <summary>
        /// When Year or FileSubclass is missing, the year stays 0, the retention 0 and the period
        /// Years. The firm configuration's RetentionType must have a value, because .Value is read
        /// directly.
        /// </summary>
        private void CalculateExpiryDate(PendingFile pendingFile, bool overWritePermanentFlg)
        {
            //We need to pass the tax year in addition to calculating the expiry date
            //Reference Work item PFX-9303.
            short year = 0;
            short defaultRetentionPeriod = 0;
            PeriodType periodType = PeriodType.Years;

            if (pendingFile.Year != null)
            {
                year = pendingFile.Year.Value;
            }

            if (pendingFile.FileSubclass != null)
            {
                defaultRetentionPeriod = pendingFile.FileSubclass.EffectiveRetention ?? 0;
                periodType = pendingFile.FileSubclass.EffectivePeriodType ?? PeriodType.Years;
            }

            FirmConfiguration info = CacheManager.GetFirmConfiguration();
            // GetExpiryDate receives the retention, the period type, the firm's retention type and
            // the year. Whatever it returns, including null, replaces the file's expiry date.
            pendingFile.ExpiryDate = FileServiceManager.GetExpiryDate(defaultRetentionPeriod, periodType, null, info.RetentionType.Value, year);

            //This is only for tax document.
            if (overWritePermanentFlg)
            {
                if (pendingFile.ExpiryDate != null)
                {
                    pendingFile.IsPermanent = false;
                }
                else
                {
                    pendingFile.IsPermanent = true;
                }
            }
        }
        #endregion

        #region FileMetadata
        private void LoadDocumentTypesForFirm()
        {
            // Each loader stores the list or an empty one, inserts a new placeholder at index 0,
            // and makes that placeholder the current default. The default object is therefore
            // always an element of its own list.
            _processPendingApprovalFilesInfo.FileTypeList = FileServiceManager.GetFileTypes();

            if (_processPendingApprovalFilesInfo.FileTypeList == null)
            {
                _processPendingApprovalFilesInfo.FileTypeList = new FileTypeList();
            }

            _processPendingApprovalFilesInfo.FileType = new FileType() { Name = string.Empty };
            _processPendingApprovalFilesInfo.FileTypeList.Insert(0, _processPendingApprovalFilesInfo.FileType);
        }

        private void LoadYearsForFirm()
        {
            // Years are loaded for the firm. A null result becomes an empty list, so only the
            // placeholder remains.
            _processPendingApprovalFilesInfo.YearList = FileServiceManager.GetYears();
            if (_processPendingApprovalFilesInfo.YearList == null)
            {
                _processPendingApprovalFilesInfo.YearList = new YearList();
            }

            // The placeholder has Value 0. It stays the default only when no year in the list
            // matches the current UTC year.
            _processPendingApprovalFilesInfo.Year = new Year() { Value = 0 };
            _processPendingApprovalFilesInfo.YearList.Insert(0, _processPendingApprovalFilesInfo.Year);

            // "CurrentYear is 0, the default value will be the current year from the cache"
            Year year = _processPendingApprovalFilesInfo.YearList.Where(y => y.Value == DateTime.Now.ToUniversalTime().Year).SingleOrDefault();
            if (year != null)
            {
                _processPendingApprovalFilesInfo.Year = year;
            }
        }

        private void LoadClassSubclassForClient(Entity entity)
        {
            // Classes are requested for the entity's firm, entity type and entity ID, so the list
            // can differ between clients.
            _processPendingApprovalFilesInfo.FileClassList = FileServiceManager.GetClasses(entity.FirmIntID, entity.EntityType, entity.EntityIntID);

            if (_processPendingApprovalFilesInfo.FileClassList == null)
            {
                _processPendingApprovalFilesInfo.FileClassList = new FileClassList();
            }

            // The placeholder class carries one empty subclass, and the default FileSubclass
            // points at that subclass, so the defaults always have a non-null subclass.
            _processPendingApprovalFilesInfo.FileClass = new FileClass()
            {
                Name = string.Empty,
                Subclasses = new FileSubclassList() { new FileSubclass() { Name = string.Empty } }
            };

            _processPendingApprovalFilesInfo.FileSubclass = _processPendingApprovalFilesInfo.FileClass.Subclasses[0];
            _processPendingApprovalFilesInfo.FileClassList.Insert(0, _processPendingApprovalFilesInfo.FileClass);
        }
        #endregion

        #region Storage area
        private void LoadStorageAreaFoldersForClient(Entity entity)
        {
            // Folders are fetched for the entity. The list may be null, which
            // GetRootEntityFolderDetail checks before reading it.
            _processPendingApprovalFilesInfo.EntityFolderList = FileServiceManager.GetFolders(entity.EntityType, entity.EntityIntID);

            FirmConfiguration configurationDetails = CacheManager.GetFirmConfiguration();
            // A null firm configuration turns off both extended storage and adding files to the
            // entity root.
            _processPendingApprovalFilesInfo.IsExtendedStorageEnabled = configurationDetails != null ? configurationDetails.ExtendedStorageFlg : false;
            _processPendingApprovalFilesInfo.AllowAddToEntityRootFlg = configurationDetails != null ? configurationDetails.AllowAddToEntityRootFlg : false;

            // Get default values. the user can upload the file to mdm root folder / edf root folder as well.
            // In such cases we need to update the folder templateId and tag system as the root folder.
            _processPendingApprovalFilesInfo.EntityFolderDetail = GetRootEntityFolderDetail(entity.Name);

            // A new file counts as extended only when extended storage is enabled and the root
            // folder is in extended root mode. Extended files are then never archived by default.
            _processPendingApprovalFilesInfo.IsExtendedFile = _processPendingApprovalFilesInfo.IsExtendedStorageEnabled && _processPendingApprovalFilesInfo.EntityFolderDetail.FolderType == FolderType.ExtendedRootMode;
            if (_processPendingApprovalFilesInfo.IsExtendedFile)
            {
                _processPendingApprovalFilesInfo.IsArchived = false;
            }
        }

        private EntityFolderDetail GetRootEntityFolderDetail(string entityName)
        {
            // Without a folder list, the template ID stays 0.
            long cachedRootFolderTInt = 0;

            // The default root detail has an empty name and path in MDM mode. It is used when the
            // firm does not allow adding files to the entity root.
            EntityFolderDetail entityRootFolderDetail = new EntityFolderDetail()
            {
                FolderType = FolderType.MdmMode,
                VirtualFolderPath = string.Empty,
                FolderImageFilePath = "pack://application:,,,/MELRILIX.Document.UI.Common;component/Images/managed_16.png",
                FullFolderPath = string.Empty,
                Name = string.Empty
            };

            if (_processPendingApprovalFilesInfo.EntityFolderList != null && _processPendingApprovalFilesInfo.EntityFolderList.Count > 0)
            {
                // The root template ID comes from the entity's single MDM folder. Two MDM folders
                // make SingleOrDefault throw.
                cachedRootFolderTInt = _processPendingApprovalFilesInfo.EntityFolderList.Where(f => f.StorageType == StorageType.MDM).SingleOrDefault().TemplateIntID;
            }

            // When adding to the root is allowed, the full path includes the managed storage
            // segment only with extended storage enabled. For example, entity "Entity1" gives
            // "Entity1\" followed by the managed storage text, a backslash and the root folder
            // text. Without extended storage the managed storage segment is left out.
            if (_processPendingApprovalFilesInfo.AllowAddToEntityRootFlg)
            {
                entityRootFolderDetail = new EntityFolderDetail()
                {
                    TemplateIntID = cachedRootFolderTInt,
                    FolderType = FolderType.MdmMode,
                    Name = Melrilix.Document.Ui.Resources.Common.Const_RootFolder,
                    VirtualFolderPath = Melrilix.Document.Ui.Resources.Common.Const_RootFolder,
                    FolderPath = Melrilix.Document.Ui.Resources.Common.Const_RootFolder,
                    FullFolderPath = _processPendingApprovalFilesInfo.IsExtendedStorageEnabled ? entityName + "\\" + Melrilix.Document.Ui.Resources.Common.Const_MangedStorage + "\\" + Melrilix.Document.Ui.Resources.Common.Const_RootFolder : entityName + "\\" + Melrilix.Document.Ui.Resources.Common.Const_RootFolder,
                    FolderColorFilePath = "general",
                    FolderLevel = 1,
                    FolderImageFilePath = "pack://application:,,,/MELRILIX.CommonUIFramework.Controls.Resources;component/Images/general_16.png",
                    FolderGuid = Guid.Empty,
                    FolderTemplateDetailGUID = new Guid("11111111-1111-1111-1111-111111111111")
                };
            }

            return entityRootFolderDetail;
        }

        #endregion

        #region DefaultMetadata
        /// <summary>
        /// Method to apply the default metadata for the selected entity
        /// </summary>
        /// <param name="dataForApproval">DataForApproval</param>
        private void ApplyDefaultMetadata(DataForApproval dataForApproval)
        {
            // These IDs come from the root folder detail chosen by
            // LoadStorageAreaFoldersForClient, which must already have run.
            long templateIntId = _processPendingApprovalFilesInfo.EntityFolderDetail.TemplateIntID;
            Guid templateDetailId = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderTemplateDetailGUID;

            // The root detail built by GetRootEntityFolderDetail uses one of these two fixed
            // GUIDs. Either one is sent to the admin service as Guid.Empty instead.
            if (templateDetailId == new Guid("22222222-2222-2222-2222-222222222222")
                || templateDetailId == new Guid("11111111-1111-1111-1111-111111111111"))
            {
                templateDetailId = Guid.Empty;
            }

            DefaultMetadata defaultMetadataInfo = null;
            using (AdminServiceClient adminClient = new AdminServiceClient())
            {
                // The lookup is keyed by the template ID, the template detail GUID, the entity
                // type and the entity ID.
                defaultMetadataInfo = adminClient.GetDefaultMetaDataByEntity(templateIntId, templateDetailId, dataForApproval.Entity.EntityType, dataForApproval.Entity.EntityIntID);
            }
            // A null result or a FirmIntID of 0 keeps the placeholders and flags chosen by the
            // loaders. Each lookup below falls back to the current default when its ID is null or
            // not found. The subclass is searched within the class just chosen, so changing the
            // class drops a subclass that belonged to the old one.
            if (defaultMetadataInfo != null && defaultMetadataInfo.FirmIntID != 0)
            {
                _processPendingApprovalFilesInfo.FileClass = _processPendingApprovalFilesInfo.FileClassList.Where(c => c.ClassIntID == (defaultMetadataInfo.ClassIntID ?? 0)).SingleOrDefault() ?? _processPendingApprovalFilesInfo.FileClass;
                _processPendingApprovalFilesInfo.FileSubclass = _processPendingApprovalFilesInfo.FileClass.Subclasses.Where(s => s.SubClassIntID == (defaultMetadataInfo.SubclassIntID ?? 0)).SingleOrDefault() ?? _processPendingApprovalFilesInfo.FileSubclass;
                _processPendingApprovalFilesInfo.FileType = _processPendingApprovalFilesInfo.FileTypeList.Where(m => m.FileTypeIntID == (defaultMetadataInfo.DocumentTypeIntID ?? 0)).SingleOrDefault() ?? _processPendingApprovalFilesInfo.FileType;
                _processPendingApprovalFilesInfo.Year = _processPendingApprovalFilesInfo.YearList.Where(y => y.YearIntID == (defaultMetadataInfo.YearIntID ?? 0)).SingleOrDefault() ?? _processPendingApprovalFilesInfo.Year;

                // Keywords and both flags are copied straight from the default metadata, replacing
                // the session values even when they are empty or false.
                _processPendingApprovalFilesInfo.Keywords = defaultMetadataInfo.Keywords;
                _processPendingApprovalFilesInfo.IsPermanent = defaultMetadataInfo.PermanentFlg;
                _processPendingApprovalFilesInfo.IsArchived = defaultMetadataInfo.ArchiveFlg;
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the presenter and releases the shared state. After this, any method that
        /// touches the shared state throws NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            if (_presenter != null)
            {
                _presenter.Dispose();
            }
            // Nulling the presenter means a second Dispose call skips the presenter's Dispose and
            // only sets the fields to null again.
            _presenter = null;
            _processPendingApprovalFilesInfo = null;
            _sessionStrategy = null;
        }

        #endregion



        #endregion
    }
}
