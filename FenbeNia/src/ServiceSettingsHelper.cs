/*
 * Resolves the mobile message server's options in one of two ways: freshly from AppConfig on every
 * call, or once from the Settings table, with that result cached in a static for the rest of the
 * process. The table path starts from fixed defaults (every flag false, both storage modes
 * ManifestedWithNoConEntries). It then overwrites only the options whose keys have rows. Flags are
 * parsed by SettingsHelper.CastAsBool with false as fallback. Storage modes are parsed by
 * CastAsValueMode, which keeps the value already held when a row's text cannot be parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    /// Options of the mobile message server: whether messages go to devices at all, how inbound
    /// handheld messages are checked and logged, and how associated ticket numbers are stored.
    /// They come either from AppConfig or from rows in the Settings table.
    /// </summary>
    public class ServiceSettingsHelper
    {
        /// <summary>
        /// Cache used only by the Settings-table path of GetSettingsInstance. Once set, it lives
        /// for the rest of the process.
        /// </summary>
        private static ServiceSettingsHelper Instance { get; set; }

        public bool EnableMobileMessengerServerMessages { get; set; }

        public bool DoStopwatchBasedLogging { get; set; }

        public bool MobileEnableLoadingList { get; set; }

        public bool EnableInboundHandheldMessageValidation { get; set; }

        public bool EnableInboundHandheldExceptionAlerts { get; set; }

        public JobAssociatedTicketNosValueModes AssociatedTicketNoStorageModeMaterials { get; set; }

        public JobAssociatedTicketNosValueModes AssociatedTicketNoStorageModeMobileSite { get; set; }

        public static ServiceSettingsHelper GetSettingsInstance(ZalroniaDataContext dc)
        {
            // Takes the cached table path, so the dc given is only queried on the first such call
            // in the process; later calls return the cached object and never touch their dc.
            return GetSettingsInstance(false, dc);
        }

        /// <summary>
        /// With GetFromAppConfig true, every call builds a new object from AppConfig. With it
        /// false, the first call loads from dc and caches the result for the process.
        /// </summary>
        public static ServiceSettingsHelper GetSettingsInstance(bool GetFromAppConfig, ZalroniaDataContext dc)
        {
            if (GetFromAppConfig)
            {
                return new ServiceSettingsHelper()
                {
                    EnableMobileMessengerServerMessages = AppConfig.Value.EnableMobileMessengerServerMessages,
                    DoStopwatchBasedLogging = AppConfig.Value.DoStopwatchBasedLogging ?? false,
                    MobileEnableLoadingList = AppConfig.Value.Mobile.MobileEnableLoadingList,
                    EnableInboundHandheldMessageValidation = AppConfig.Value.Mobile.EnableInboundHandheldMessageValidation,
                    EnableInboundHandheldExceptionAlerts = AppConfig.Value.Mobile.EnableInboundHandheldExceptionAlerts,
                    AssociatedTicketNoStorageModeMaterials = AppConfig.Value.Mobile.AssociatedTicketNoStorageModeMaterials,
                    AssociatedTicketNoStorageModeMobileSite = AppConfig.Value.Mobile.AssociatedTicketNoStorageModeMobileSite
                };
            }
            else
            {
                // Once Instance is set, rows added or changed in the Settings table afterwards are
                // not seen until the process restarts.
                if (Instance == null)
                {
                    // Defaults are assigned before the table is read, so any key with no row keeps
                    // its default.
                    Instance = new ServiceSettingsHelper();
                    Instance.EnableMobileMessengerServerMessages = false;
                    Instance.DoStopwatchBasedLogging = false;
                    Instance.MobileEnableLoadingList = false;
                    Instance.EnableInboundHandheldMessageValidation = false;
                    Instance.EnableInboundHandheldExceptionAlerts = false;
                    Instance.AssociatedTicketNoStorageModeMaterials = JobAssociatedTicketNosValueModes.ManifestedWithNoConEntries;
                    Instance.AssociatedTicketNoStorageModeMobileSite = JobAssociatedTicketNosValueModes.ManifestedWithNoConEntries;

                    // The keys are those AppConfig loads the same options from.
                    List<string> keyName = new string[]
                    {
                        "enableMobileMessengerServerMessages",
                        "dostopwatchbasedlogging",
                        "mobileenableloadinglist",
                        "enableinboundhandheldmessagevalidation",
                        "enableinboundhandheldexceptionalerts",
                        "associatedticketnostoragemodematerials",
                        "associatedticketnostoragemodemobilesite"
                    }.ToList();

                    // Only rows whose key is in keyName are fetched, as key/value pairs. If a key
                    // has more than one row, each is applied in turn and the last one read wins.
                    foreach (var kvp in dc.Settings.Where(s => keyName.Contains(s.Key)).Select(s => new { Key = s.Key, Value = s.Value }))
                    {
                        // The switch compares keys exactly, case included, so a fetched row whose
                        // key differs from a label only in case matches no case and changes
                        // nothing.
                        switch (kvp.Key)
                        {
                            case "enableMobileMessengerServerMessages":
                                Instance.EnableMobileMessengerServerMessages = SettingsHelper.CastAsBool(kvp.Value, false);
                                break;
                            case "dostopwatchbasedlogging":
                                Instance.DoStopwatchBasedLogging = SettingsHelper.CastAsBool(kvp.Value, false);
                                break;
                            case "mobileenableloadinglist":
                                Instance.MobileEnableLoadingList = SettingsHelper.CastAsBool(kvp.Value, false);
                                break;
                            case "enableinboundhandheldmessagevalidation":
                                Instance.EnableInboundHandheldMessageValidation = SettingsHelper.CastAsBool(kvp.Value, false);
                                break;
                            case "enableinboundhandheldexceptionalerts":
                                Instance.EnableInboundHandheldExceptionAlerts = SettingsHelper.CastAsBool(kvp.Value, false);
                                break;
                            case "associatedticketnostoragemodematerials":
                                // The current value is passed as the fallback, so an unreadable
                                // row keeps whatever value was there before: the default, or an
                                // earlier row for the same key.
                                Instance.AssociatedTicketNoStorageModeMaterials = CastAsValueMode(kvp.Value, Instance.AssociatedTicketNoStorageModeMaterials);
                                break;
                            case "associatedticketnostoragemodemobilesite":
                                Instance.AssociatedTicketNoStorageModeMobileSite = CastAsValueMode(kvp.Value, Instance.AssociatedTicketNoStorageModeMobileSite);
                                break;
                        }
                    }
                }
                // Every caller on this path gets the same object, and its properties have public
                // setters, so a change made through one caller is seen by all later ones.
                return Instance;
            }
        }

        /// <summary>
        /// The stored value is the mode's name or number; anything else keeps the default.
        /// </summary>
        private static JobAssociatedTicketNosValueModes CastAsValueMode(string value, JobAssociatedTicketNosValueModes defaultValue)
        {
            JobAssociatedTicketNosValueModes mode;
            // The match ignores case, so "manifestedwithnoconentries" gives
            // ManifestedWithNoConEntries. A numeric string such as "1" is also accepted and cast
            // to the enum. Null or other text returns defaultValue.
            return Enum.TryParse(value, true, out mode) ? mode : defaultValue;
        }
    }
}
