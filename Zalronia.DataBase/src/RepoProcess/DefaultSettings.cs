using Zalronia.Core;
using Zalronia.DataBase;
using System;

namespace Zalronia.DataBase.RepoProcess
{
    // Allows for the importing of default settings for a location
    // Also used to export those settings for easier replication
    public class DefaultSettings
    {
        // File that contains the text (csv/dot) that is the settings
        public String ImportFile { get; set; }
        // Revision of the settings
        public int SettingsRevision { get; set; }
    }
}
