// Stand-in for MELRILIX.Document.UI.Common.UIClasses FirmContact, ErrorReport and RandomNumberGenerator: what a report to support carries.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>Who to call back about a report: the signed-in user (the stand-in keeps no phone numbers).</summary>
    public class FirmContact
    {
        public string StaffName { get; set; }

        public string StaffPhone { get; set; }

        public string StaffPhoneExt { get; set; }

        public string StaffEmail { get; set; }

        public string UserID { get; set; }

        public static FirmContact GetFirmContact()
        {
            var user = DocumentHelper.GetUser();
            return new FirmContact
            {
                StaffName = user.DisplayName,
                StaffEmail = user.EmailAddress,
                UserID = user.UserID,
                StaffPhone = string.Empty,
                StaffPhoneExt = string.Empty,
            };
        }
    }

    public static class ErrorReport
    {
        /// <summary>Writes the machine's and the process's facts support asks for to a text file (replaced).</summary>
        public static void WriteSystemInfoToFile(string filePath)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "Date (UTC): {0:u}", DateTime.UtcNow));
            text.AppendLine("Machine: " + Environment.MachineName);
            text.AppendLine("Operating system: " + Environment.OSVersion);
            text.AppendLine("64-bit operating system: " + Environment.Is64BitOperatingSystem);
            text.AppendLine("Runtime: " + Environment.Version);
            text.AppendLine("Processors: " + Environment.ProcessorCount);
            text.AppendLine("Culture: " + CultureInfo.CurrentCulture.Name);
            text.AppendLine("Working set (bytes): " + Environment.WorkingSet);
            File.WriteAllText(filePath, text.ToString());
        }
    }

    public static class RandomNumberGenerator
    {
        /// <summary>A reference for one report: ten random digits.</summary>
        public static string Generate()
        {
            StringBuilder digits = new StringBuilder();
            for (int i = 0; i < 10; i++)
            {
                digits.Append(System.Security.Cryptography.RandomNumberGenerator.GetInt32(10).ToString(CultureInfo.InvariantCulture));
            }

            return digits.ToString();
        }
    }
}
