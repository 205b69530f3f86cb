using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core.Administration.Settings;
using Zalronia.DataBase;
using FenbeNia.Models.Administration.Settings;
using Zalronia.Core;
using FenbeNia.Messaging;
using FenbeNia.Messaging.Shared;
using DataBase = Zalronia.DataBase;

namespace FenbeNia.Administration.Settings
{
    /// <summary>
    /// Reads and writes settings through a caller-supplied data context. A stored setting is tied
    /// to its definition by Key.
    /// </summary>
    public class AdministrationSettingsHelper
    {
        /// <summary>
        /// Fills the edit form from the stored row if one exists, otherwise from the definition's
        /// default, then fills the fields that the definition's type needs.
        /// </summary>
        public static CreateUpdateVM GetSettingOrDefinition(CreateUpdateVM model, int id, string key, ZalroniaDataContext dc)
        {
            // Get the definition.
            var definition = dc.SettingsDefinitions.Where(d => d.Key == key).FirstOrDefault();

            // Check if there is a setting for this key.
            var setting = dc.Settings.Where(s => s.Key == definition.Key).FirstOrDefault();

            model.Key = key;
            model.SettingsDefinition = definition;

            // If this is true then this is a setting already in the DB.
            if (setting != null)
            {
                model.Value = setting.Value;
                model.Setting = setting;
                // IsEdit is true only when a stored row differs from the default, so a row that
                // was reset to its default opens as a new entry rather than an edit.
                model.IsEdit = model.Setting.Value != model.SettingsDefinition.DefaultValue ? true : false;
            }
            else
            {
                // With no stored row the form shows the definition's default, and IsEdit is left
                // untouched.
                model.Value = definition.DefaultValue;
            }

            // Check the type of the value.
            switch (definition.Type)
            {
                // ListValues is read as comma-separated key:value pairs, for example
                // "1:Daily,2:Weekly" gives keys "1" and "2". A repeated key makes Dictionary.Add
                // throw.
                case (int)SettingsDefinitionType.ListNumbers:

                    var keyPairValues = new Dictionary<string, string>();
                    var values = definition.ListValues.ToString().Split(',');

                    foreach (var value in values)
                    {
                        var keyPair = value.Split(':');
                        keyPairValues.Add(keyPair[0], keyPair[1]);
                    }

                    model.ListValues = keyPairValues;

                    break;

                case (int)SettingsDefinitionType.Boolean:

                    model.ValueBoolean = SettingsHelper.CastAsBool(model.Value, false);
                    model.CheckboxDefaultValue = SettingsHelper.CastAsBool(model.SettingsDefinition.DefaultValue, false);

                    break;

                case (int)SettingsDefinitionType.DateRange:

                    if (!string.IsNullOrEmpty(model.Value))
                    {
                        var dates = model.Value.ToString().Split('-');

                        // With fewer than two parts, FirstDate and SecondDate are left as they
                        // came in on the model. With more than two, only the first two parts are
                        // used.
                        if (dates.Length < 2)
                        {
                            break;
                        }

                        model.FirstDate = dates[0];
                        model.SecondDate = dates[1];
                    }

                    break;

                case (int)SettingsDefinitionType.List:

                    model.StringListValues = definition.ListValues;

                    break;
            }

            return model;
        }

        /// <summary>
        /// The posted value is normalised by type before saving. ListNumbers takes
        /// SelectedListValue, while Text and List keep model.Value as posted. The log entry is
        /// written in the same data context before SubmitChanges.
        /// </summary>
        public static CreateUpdateVM CreateOrUpdateSetting(CreateUpdateVM model, string username, ZalroniaDataContext dc)
        {
            // Get the definition.
            var definition = dc.SettingsDefinitions.Where(d => d.Key == model.Key).FirstOrDefault();

            // Check if there is a setting for this key.
            var setting = dc.Settings.Where(s => s.Key == definition.Key).FirstOrDefault();

            model.SettingsDefinition = definition;

            // Check the type of the value.
            switch (definition.Type)
            {
                case (int)SettingsDefinitionType.ListNumbers:

                    model.Value = model.SelectedListValue;

                    break;

                case (int)SettingsDefinitionType.Boolean:
                    // The int round trip gives a plain bool, so the stored text is always "True"
                    // or "False" whatever ValueBoolean holds.
                    model.Value = Convert.ToBoolean(Convert.ToInt16(model.ValueBoolean)).ToString();

                    break;


                // Stored as FirstDate + " - " + SecondDate, for example "01/03 - 31/03".
                // GetSettingOrDefinition splits it back on '-'.
                case (int)SettingsDefinitionType.DateRange:

                    // Build the value string.
                    model.Value = model.FirstDate + " - " + model.SecondDate;

                    break;
            }

            // Check if the setting is new by lookign at the id.
            if (setting == null)
            {
                // With no row yet, the default stands in as the previous value in the message.
                // Text settings log no values at all.
                LogHelper.Log(LogAction.ModEdit, definition.Type == (int)SettingsDefinitionType.Text ? definition.Key + " has been been added." : definition.Key + " has been been added. Value changed from " + definition.DefaultValue + " to " + model.Value, null, null, null, LogType.SettingsManager, dc);

                // If yes then create a new setting class.
                var newSetting = new DataBase.Setting()
                {
                    Id = model.Id,
                    Key = definition.Key,
                    Value = model.Value,
                    Username = username,
                    Created = DateTime.Now,
                    CreatedBy = username,
                    LastModified = DateTime.Now,
                    LastModifiedBy = username
                };

                // Insert the new setting.
                dc.Settings.InsertOnSubmit(newSetting);
            }
            else
            {
                // The log is written before setting.Value is overwritten below, so the "changed
                // from" part records the old stored value. Moving the assignment above this line
                // would log the new value twice.
                LogHelper.Log(LogAction.ModEdit, definition.Type == (int)SettingsDefinitionType.Text ? definition.Key + " has been modified" : definition.Key + " value has been changed from " + setting.Value + " to " + model.Value, null, null, null, LogType.SettingsManager, dc);

                // Update the exisitng setting.
                setting.Value = model.Value;
                setting.LastModified = DateTime.Now;
                setting.LastModifiedBy = username;
            }

            // Submit all changes made.
            dc.SubmitChanges();

            return model;
        }

        /// <summary>
        /// The inner join drops stored settings that have no definition. Only rows whose value does
        /// not match the default are returned.
        /// </summary>
        public static SettingsVM GetUserModifiedSettings(DataBase.ZalroniaDataContext dc)
        {
            var viewModel = new SettingsVM();

            // Get all the settings from the db that have been modified by the user.
            var mergedSettings = (from setting in dc.Settings
                                  join definition in dc.SettingsDefinitions on setting.Key equals definition.Key
                                  select new SettingsVM.Setting()
                                  {
                                      Id = setting.Id,
                                      Key = definition.Key,
                                      Name = definition.Name,
                                      Description = definition.Description,
                                      Summary = definition.Summary,
                                      Value = setting.Value,
                                      DefaultValue = definition.DefaultValue,
                                      Category = definition.Category,
                                      SubCategory = definition.SubCategory,
                                      Section = definition.Section,
                                      Keywords = definition.Keywords,
                                      Type = (SettingsDefinitionType)definition.Type,
                                      ListValues = definition.ListValues,
                                  }).ToList();

            // Go through each setting and keep only those that have been modified.
            foreach (var setting in mergedSettings)
            {
                if(!setting.ValueMatchesDefault)
                {
                    viewModel.UserModifiedSettings.Add(setting);
                }
            }

            // Return the view model.
            return viewModel;
        }

        public static List<string> GetSettingSections(ZalroniaDataContext dc)
        {
            var sections_list = dc.SettingsDefinitions.Select(settingsdefinitions => settingsdefinitions.Section.Trim()).Distinct().ToList();
            // "All" at index 0 is the no-filter value that GetSearchedSetting checks for. Distinct
            // runs after Trim, so names that differ only by surrounding spaces collapse into one.
            sections_list.Insert(0, "All");
            return sections_list;
        }
        
        public static List<string> GetSettingCategories(ZalroniaDataContext dc, string section)
        {
            var category_list = dc.SettingsDefinitions.Where(settingDefinitions => settingDefinitions.Section == section).Select(settingDefinitions => settingDefinitions.Category.Trim()).Distinct().ToList();
            // "All" at index 0 is the no-filter value that GetSearchedSetting checks for.
            category_list.Insert(0, "All");
            return category_list;
        }

        public static List<string> GetSettingSubCategories(ZalroniaDataContext dc, string section, string category)
        {
            var subcategory_list = dc.SettingsDefinitions.Where(settingDefinitions => settingDefinitions.Section == section && settingDefinitions.Category == category).Select(settingDefinitions => settingDefinitions.SubCategory.Trim()).Distinct().ToList();
            // "All" at index 0 is the no-filter value that GetSearchedSetting checks for.
            subcategory_list.Insert(0, "All");
            return subcategory_list;
        }

        /// <summary>
        /// Each of section, category and subCategory equal to "All" applies no filter. A null or
        /// blank search string matches every row. Results are ordered by section, category,
        /// subcategory and then name.
        /// </summary>
        public static SettingsVM GetSearchedSetting(SettingsVM model, ZalroniaDataContext dc, string section, string category, string subCategory, string searchString)
        {
            // Make a physical list of settings
            var mergedSettings = new List<SettingsVM.Setting>();

            // If the search string is null then set it to empty.
            if (searchString == null)
            {
                // A null search string becomes empty so that Trim and the Length check below
                // cannot fail.
                searchString = "";
            }

            // TRim the search string.
            searchString = searchString.Trim();

            // Get all the setting definitions from the db.
            mergedSettings = (from setting in dc.Settings
                              join definition in dc.SettingsDefinitions on setting.Key equals definition.Key
                              orderby definition.Section, definition.Category, definition.SubCategory, definition.Name
                              where
                              (section == "All" || definition.Section == section)
                              && (category == "All" || definition.Category == category)
                              && (subCategory == "All" || definition.SubCategory == subCategory)
                              && (searchString.Length == 0 || (definition.Name.Contains(searchString) || definition.Summary.Contains(searchString) || definition.Description.Contains(searchString) || definition.Keywords.Contains(searchString) || definition.DefaultValue.Contains(searchString) || setting.Value.Contains(searchString)))
                              select new SettingsVM.Setting()
                              {
                                  Id = setting.Id,
                                  Key = definition.Key,
                                  Name = definition.Name,
                                  Description = definition.Description,
                                  Summary = definition.Summary,
                                  DefaultValue = definition.DefaultValue,
                                  Category = definition.Category,
                                  SubCategory = definition.SubCategory,
                                  Section = definition.Section,
                                  Type = (SettingsDefinitionType)definition.Type,
                                  ListValues = definition.ListValues,
                                  Value = setting.Value
                              }).ToList();

            // Clear the user modified settings.
            model.UserModifiedSettings.Clear();

            // Go through each list and remove the settings that have not been modified.
            foreach (var setting in mergedSettings)
            {
                // UserModifiedSettings was cleared first, so repeated searches on the same model
                // don't add up. ShowAllSettings also lets through rows that match their default.
                if (model.ShowAllSettings == true || (!setting.ValueMatchesDefault))
                {
                    model.UserModifiedSettings.Add(setting);
                }
            }

            // Return the view model.
            return model;
        }

        /// <summary>
        /// This deletes a setting in the DB back to the default value.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="dc"></param>
        public static void DeleteModifiedSetting(string key, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Get the modified setting that is to be deleted.
            var setting = (from s in dc.Settings
                           join d in dc.SettingsDefinitions on s.Key equals d.Key
                           where s.Key == key
                           select new
                           {
                               Setting = s,
                               Def = d,
                               Value = s.Value,
                               DefaultValue = d.DefaultValue
                           }).FirstOrDefault();

            // Nothing happens when the key has no row or no matching definition: no reset, no log
            // and no push.
            if (setting != null)
            {
                // Reset the setting to the default.
                setting.Setting.Value = setting.DefaultValue;

                // submit the changes to the DB.
                dc.SubmitChanges();

                // Check if we have to update the settings on the mobile devices.
                if (setting.Def != null && setting.Def.SendToHandhelds == true)
                {
                    // Only this one setting is pushed, unlike DeleteAllModifiedSettings, which
                    // sends a full list.
                    var settingList = new Zalronia_SettingList();
                    var settingValue = setting.Setting.Value;

                    // If this is a boolean setting then convert the bool to an int there.
                    if (setting.Def.Type == (int)SettingsDefinitionType.Boolean)
                    {
                        // Handhelds get a boolean as an integer string rather than the stored
                        // "True" or "False" text.
                        var intBool = SettingsHelper.CastAsInt(setting.Setting.Value, 0);
                        settingValue = intBool.ToString();
                    }

                    // Check if this is an external key or keep it an internal key.
                    if (!string.IsNullOrEmpty(setting.Def.ExternalKey))
                    {
                        // This is an external key.
                        settingList.SettingList.Add(new Zalronia_Setting(setting.Def.ExternalKey, settingValue));
                    }
                    else
                    {
                        // This is an internal key.
                        settingList.SettingList.Add(new Zalronia_Setting(key, settingValue));
                    }

                    // Send to all devices.
                    MobileDeviceHelper.SendMessageToDevices(settingList, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveBanksman, ApplicationType.ZalroniaLiveMaterials, ApplicationType.ZalroniaLiveSkips, ApplicationType.ZalroniaLiveTradeWaste);
                }

                // Create log entry
                LogHelper.Log(LogAction.ModEdit, key + " has been deleted and reset back to the orginal default setting value", null, null, null, LogType.SettingsManager, dc);
            }
        }

        /// <summary>
        /// This deletes all modified settings.
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="mc"></param>
        public static void DeleteAllModifiedSettings(ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Get all the modified setting that are to be deleted.
            var settings = (from s in dc.Settings
                            join d in dc.SettingsDefinitions on s.Key equals d.Key
                            select new
                            {
                                Setting = s,
                                Value = s.Value,
                                DefaultValue = d.DefaultValue
                            }).ToList();

            // Go through each modified setting.
            foreach (var setting in settings)
            {
                // Check that the setting has been modified.
                if (setting.Value != setting.DefaultValue)
                {
                    // Reset the setting value to it's default.
                    setting.Setting.Value = setting.DefaultValue;
                }
            }

            // Submit the changes to the db.
            dc.SubmitChanges();

            // Create log entry
            LogHelper.Log(LogAction.ModEdit, "All settings have been deleted and reset back to the orginal default setting value", null, null, null, LogType.SettingsManager, dc);

            // Send a new setting list to all mobile devices.
            var message = SharedMessageHelper.CreateSettingListMessage(dc);
            // The list is built after SubmitChanges, so it carries the reset values.
            MobileDeviceHelper.SendMessageToDevices(message, dc, mc, ApplicationType.ZalroniaSite, ApplicationType.ZalroniaLiveBanksman, ApplicationType.ZalroniaLiveMaterials, ApplicationType.ZalroniaLiveSkips, ApplicationType.ZalroniaLiveTradeWaste);
        }
    }
}
