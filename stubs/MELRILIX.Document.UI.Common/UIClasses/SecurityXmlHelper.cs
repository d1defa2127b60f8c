// Stand-in for MELRILIX.Document.UI.Common.UIClasses.SecurityXmlHelper: keeps the signed-in user's token on this machine.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.IO;
    using System.Xml.Linq;

    public sealed class SecurityXmlHelper
    {
        private static readonly SecurityXmlHelper instance = new SecurityXmlHelper();

        public static SecurityXmlHelper Instance
        {
            get { return instance; }
        }

        /// <summary>Writes the user's GUID and the firm's account number to the user's local application data.</summary>
        public void Save(Guid userGuid, string accountNumber)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DocumentCentral");
            Directory.CreateDirectory(folder);
            new XElement("UserToken", new XElement("UserGuid", userGuid), new XElement("AccountNumber", accountNumber))
                .Save(Path.Combine(folder, "UserToken.xml"));
        }
    }
}
