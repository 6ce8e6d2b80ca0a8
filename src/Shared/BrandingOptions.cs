/*
 * Provides the application name, part number, icon and data folder. It starts from built-in
 * defaults and replaces them with BrandingFileSettings values when that file exists. ColorTheme is
 * not set here, so it stays 0.
 */
using TurboVUi;
using FileLogLib;
using System.IO;




namespace Shared
{
    public class BrandingOptions
    {
        public string ApplicationName { get; private set; }
        public string PartNumber { get; private set; }
        public string ApplicationIcon { get; private set; }
        public string AppDataDir { get; private set; }
        public int ColorTheme { get; private set; }
        
		public BrandingOptions()
        {
            ApplicationName = "ObleRo Dispatch";
            PartNumber = "";
            ApplicationIcon = "icon.ico";    
            AppDataDir = "Example Vendor";     
            BrandingFileSettings bfs = new BrandingFileSettings();
            // Without the file, the defaults above stay in place.
            if (File.Exists(bfs.GetFilename()))
            {
                bfs.LoadSettings();
                ApplicationName = bfs.ApplicationName;
                PartNumber = bfs.PartNumber;
                ApplicationIcon = bfs.ApplicationIcon;                
                AppDataDir = bfs.AppDataDir;
            }            
        }
    }
}
