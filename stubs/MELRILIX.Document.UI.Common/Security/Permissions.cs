// Stand-in for the permission tree Melrilix.ProSystemFx.Security.Authorization.Permissions: the document permissions the module checks.
namespace Melrilix.ProSystemFx.Security.Authorization.Permissions
{
    using Melrilix.ProSystemFx.Security;

    public static class ProSystemfxDocument
    {
        public static class Client
        {
            public static class FileManagement
            {
                public static class ArchivedFilesAdd
                {
                    private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.Client.FileManagement.ArchivedFilesAdd");

                    public static PfxPermission Instance() { return Permission; }
                }

                public static class FilesView
                {
                    private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.Client.FileManagement.FilesView");

                    public static PfxPermission Instance() { return Permission; }
                }
            }
        }

        public static class Firm
        {
            public static class FileManagement
            {
                public static class FilesView
                {
                    private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.Firm.FileManagement.FilesView");

                    public static PfxPermission Instance() { return Permission; }
                }
            }
        }

        public static class Document
        {
            public static class RecycleBin
            {
                public static class RecycleBinOptionsEdit
                {
                    private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.Document.RecycleBin.RecycleBinOptionsEdit");

                    public static PfxPermission Instance() { return Permission; }
                }
            }
        }

        public static class DocumentCentral
        {
            public static class FileGroupsAdd
            {
                private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.DocumentCentral.FileGroupsAdd");

                public static PfxPermission Instance() { return Permission; }
            }

            public static class FileGroupsDelete
            {
                private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.DocumentCentral.FileGroupsDelete");

                public static PfxPermission Instance() { return Permission; }
            }

            public static class FileGroupsEdit
            {
                private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.DocumentCentral.FileGroupsEdit");

                public static PfxPermission Instance() { return Permission; }
            }

            public static class FileGroupsView
            {
                private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.DocumentCentral.FileGroupsView");

                public static PfxPermission Instance() { return Permission; }
            }

            public static class RecycleBin
            {
                public static class PermanentlyDeleteEdit
                {
                    private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.DocumentCentral.RecycleBin.PermanentlyDeleteEdit");

                    public static PfxPermission Instance() { return Permission; }
                }

                public static class RestoreEdit
                {
                    private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.DocumentCentral.RecycleBin.RestoreEdit");

                    public static PfxPermission Instance() { return Permission; }
                }
            }

            public static class RecycleBinEdit
            {
                private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.DocumentCentral.RecycleBinEdit");

                public static PfxPermission Instance() { return Permission; }
            }

            public static class RecycleBinView
            {
                private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.DocumentCentral.RecycleBinView");

                public static PfxPermission Instance() { return Permission; }
            }

            public static class Reports
            {
                public static class ExportEdit
                {
                    private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.DocumentCentral.Reports.ExportEdit");

                    public static PfxPermission Instance() { return Permission; }
                }

                public static class PrintEdit
                {
                    private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.DocumentCentral.Reports.PrintEdit");

                    public static PfxPermission Instance() { return Permission; }
                }

                public static class SendasattachmentEdit
                {
                    private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.DocumentCentral.Reports.SendasattachmentEdit");

                    public static PfxPermission Instance() { return Permission; }
                }
            }

            public static class ReportsView
            {
                private static readonly PfxPermission Permission = PfxPermission.Named("ProSystemfxDocument.DocumentCentral.ReportsView");

                public static PfxPermission Instance() { return Permission; }
            }
        }
    }
}
