// Stand-in for the pending approval helpers of MELRILIX.Document.UI.Common.UIClasses.CommonHelper.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Text.RegularExpressions;
    using System.Net.Mail;
    using System.Reflection;
    using Melrilix.Document.Service.Resources;

    public static partial class CommonHelper
    {
        /// <summary>
        /// The text of a service's resource key (e.g. "BL_File_Invalid") from the service's messages; a key they do
        /// not hold, or a text that is not a key, is returned as it is.
        /// </summary>
        public static string GetServiceResourceMessage(this string resourceKey)
        {
            if (string.IsNullOrEmpty(resourceKey))
            {
                return resourceKey;
            }

            PropertyInfo property = typeof(InfoMessage).GetProperty(resourceKey, BindingFlags.Public | BindingFlags.Static);
            return property == null ? resourceKey : (string)property.GetValue(null);
        }



        /// <summary>
        /// The tax year of a tax file named "SSTYYYY..." (two-letter state, one-letter return type, four-digit year,
        /// e.g. "NYI2019V2_Client.pdf" gives "2019"); empty for other names.
        /// </summary>
        public static string GetReturnYearFromFileName(string fileName, bool isFullPath)
        {
            return TaxNamePart(fileName, "year");
        }

        /// <summary>The return version of a tax file name (the digits after "V" that follow the year: "2"); empty when none.</summary>
        public static string GetReturnVersionFromFileName(string fileName, bool isFullPath)
        {
            return TaxNamePart(fileName, "version");
        }

        /// <summary>The copy of a tax file name (the text after the first "_": "Client"); empty when none.</summary>
        public static string GetTaxCopyNameFromFileName(string fileName, bool isFullPath)
        {
            return TaxNamePart(fileName, "copy");
        }

        private static string TaxNamePart(string fileName, string part)
        {
            string name = Path.GetFileNameWithoutExtension(fileName ?? string.Empty);
            Match match = Regex.Match(name, @"^[A-Za-z]{2}[A-Za-z](?<year>\d{4})(?:[Vv](?<version>\d+))?(?:_(?<copy>.*))?");
            return match.Success ? match.Groups[part].Value : string.Empty;
        }
    }
}
