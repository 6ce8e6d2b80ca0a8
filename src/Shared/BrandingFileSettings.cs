/*
 * Holds four branding strings, each starting empty, and passes the name "appcfg" to the
 * FileSettingsSerializer base constructor.
 */
using CustomSerializer;

namespace Shared
{
    class BrandingFileSettings : FileSettingsSerializer
    {
        public string ApplicationName = "";
        public string PartNumber = "";
        public string ApplicationIcon = "";
        public string AppDataDir = "";

        public BrandingFileSettings()
            : base("appcfg")
        {

        }
    }
}
