namespace FenbeNia.Models.Administration.Settings
{
    using System.Collections.Generic;
    using Zalronia.DataBase;

    /// <summary>
    /// The form that adds or edits one setting: its definition, the stored row when there is one,
    /// and the value in the shape the definition's type is edited in (list pairs, checkbox, two
    /// dates).
    /// </summary>
    public class CreateUpdateVM : BaseVM
    {
        public int Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public bool IsEdit { get; set; }
        public Setting Setting { get; set; }
        public SettingsDefinition SettingsDefinition { get; set; }
        public Dictionary<string, string> ListValues { get; set; }
        public string StringListValues { get; set; }
        public string SelectedListValue { get; set; }
        public bool ValueBoolean { get; set; }
        public bool CheckboxDefaultValue { get; set; }
        public string FirstDate { get; set; }
        public string SecondDate { get; set; }
    }
}
