using System.Collections.Generic;
using System.Xml.Linq;
using MediaPortal.Configuration;

namespace FileExplorer
{
    /// <summary>
    /// Reads the plugin's language file once; each text is found under the number of its
    /// LocalizedMessages key.
    /// </summary>
    public static class Language
    {
        static Dictionary<int, string> texts;

        public static string Get(LocalizedMessages key)
        {
            if (texts == null)
            {
                texts = new Dictionary<int, string>();
                foreach (XElement text in XElement.Load(Config.GetFile(Config.Dir.Language, @"FileExplorer\strings_en.xml")).Elements("string"))
                    texts[(int)text.Attribute("id")] = text.Value;
            }
            return texts[(int)key];
        }
    }
}
