/*
 * Holds key-value settings as a Setting array; nothing here enforces unique keys or a non-null
 * array.
 */
namespace LanbeZo
{
    public class Setting
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
    
    public class Settings
    {
        public Setting[] SettingsArray { get; set; }
    }
}
