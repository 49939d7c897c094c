/*
 * Reads one boolean or string setting from a profile file in MediaPortal's config folder, adding
 * ".xml" to the name given. Each call opens the file anew, so a value changed on disk is seen on
 * the next read, and the standard argument is passed on as the default.
 */
using MediaPortal.Configuration;
using MediaPortal.Profile;

namespace FileExplorer
{
    /// <summary>
    /// Reads the plugin's settings from "file.xml" in MediaPortal's config folder.
    /// </summary>
    public class XmlConfig
    {
        public bool ReadXmlConfig(string file, string section, string entry, bool standard)
        {
            return new Settings(Config.GetFile(Config.Dir.Config, file + ".xml")).GetValueAsBool(section, entry, standard);
        }

        public string ReadXmlConfig(string file, string section, string entry, string standard)
        {
            return new Settings(Config.GetFile(Config.Dir.Config, file + ".xml")).GetValueAsString(section, entry, standard);
        }
    }
}
