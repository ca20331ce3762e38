using System.Resources;

namespace PELDEBEX.Client.Language
{
    /// <summary>
    /// The texts shown to the user, from Strings.resx
    /// </summary>
    public static class LanguageService
    {
        private static readonly ResourceManager Resources =
            new ResourceManager("TaskWorkers.Strings", typeof(LanguageService).Assembly);

        public static string GetString(string key)
        {
            return Resources.GetString(key);
        }
    }
}
