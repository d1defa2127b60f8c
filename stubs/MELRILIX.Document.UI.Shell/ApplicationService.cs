// Stand-in for the shell's application service (its implementation of MELRILIX.CommonUIFramework.Infrastructure.Interface.Services.IApplicationService).
namespace MELRILIX.Document.UI.Shell.Services
{
    using System.Collections.Generic;
    using MELRILIX.CommonUIFramework.Infrastructure.Interface.Services;

    /// <summary>
    /// The application's command line by switch: an argument that starts with '/' or '-' opens a switch (its name
    /// without the sign), the arguments after it are its values; the arguments before any switch are under the empty key.
    /// For example "/DocumentCentralProfile Sdk |document/hyperlink/&lt;guid&gt;" gives DocumentCentralProfile =
    /// [Sdk, |document/hyperlink/&lt;guid&gt;].
    /// </summary>
    public class ApplicationService : IApplicationService
    {
        public ApplicationService(string[] commandLineArgs)
        {
            CommandLineArgs = new Dictionary<string, string[]>();
            string key = string.Empty;
            List<string> values = new List<string>();
            foreach (string argument in commandLineArgs ?? new string[0])
            {
                if (argument.Length > 1 && (argument[0] == '/' || argument[0] == '-'))
                {
                    Keep(key, values);
                    key = argument.Substring(1);
                    values = new List<string>();
                }
                else
                {
                    values.Add(argument);
                }
            }

            Keep(key, values);
        }

        public IDictionary<string, string[]> CommandLineArgs { get; private set; }

        private void Keep(string key, List<string> values)
        {
            if (key.Length > 0 || values.Count > 0)
                CommandLineArgs[key] = values.ToArray();
        }
    }
}
