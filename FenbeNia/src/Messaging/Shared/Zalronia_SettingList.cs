using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Settings the handhelds need, as key and value pairs.
    /// </summary>
    public class Zalronia_SettingList
    {
        /// <summary>
        /// The list starts empty, never null, so receivers can iterate without checking.
        /// </summary>
        public Zalronia_SettingList()
        {
            SettingList = new List<Zalronia_Setting>();
        }

        public List<Zalronia_Setting> SettingList { get; set; }
    }

    public class Zalronia_Setting
    {
        public Zalronia_Setting()
        {
        }

        /// <summary>
        /// A plain setting: the name is "Setting" and it is not deleted.
        /// </summary>
        public Zalronia_Setting(string Key, string Value) : this("Setting", Key, Value, false)
        {
        }

        public Zalronia_Setting(string Name, string Key, string Value, bool Deleted)
        {
            this.Name = Name;
            this.Key = Key;
            this.Value = Value;
            this.Deleted = Deleted;
        }

        public string Name { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public bool Deleted { get; set; }
    }
}
