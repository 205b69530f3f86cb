/*
 * Exposes six on/off switches for full hazardous-waste orders, each kept under its own lowercase
 * key in the settings store that SettingsHelper reaches through AppConfig.dc. Nothing is cached.
 * Every get loads and converts the stored text. Every set first runs the matching get to compare,
 * then saves only on a difference. Separate instances of the class therefore always read and write
 * the same values.
 */
using System;

namespace FenbeNia.Settings.Objects
{
    /// <summary>
    /// Hazardous waste: the services offered on a full haz order.
    /// Every setting is read from the store on each get; a setter saves only a changed value.
    /// </summary>
    public class HazObject
    {
        public bool HazFullAllowDelivery
        {
            // The key literal here and the one in the setter must stay identical, or writes land
            // under an entry the getter never reads. The true passed to CastAsBool makes delivery
            // count as offered until "False" is stored.
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("hazfullallowdelivery", AppConfig.dc), true); }
            set
            {
                // Comparing against the property costs one load before any save. Example: with
                // nothing stored, the get yields true, so assigning true saves nothing and
                // assigning false saves "False".
                if (value != HazFullAllowDelivery)
                {
                    // Convert.ToString turns the bool into "True" or "False", the text the getter
                    // later hands back to CastAsBool.
                    SettingsHelper.SaveSetting("hazfullallowdelivery", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public bool HazFullAllowCollection
        {
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("hazfullallowcollection", AppConfig.dc), true); }
            set
            {
                if (value != HazFullAllowCollection)
                {
                    SettingsHelper.SaveSetting("hazfullallowcollection", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public bool HazFullAllowExchange
        {
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("hazfullallowexchange", AppConfig.dc), true); }
            set
            {
                if (value != HazFullAllowExchange)
                {
                    SettingsHelper.SaveSetting("hazfullallowexchange", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public bool HazFullAllowReposition
        {
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("hazfullallowreposition", AppConfig.dc), true); }
            set
            {
                if (value != HazFullAllowReposition)
                {
                    SettingsHelper.SaveSetting("hazfullallowreposition", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public bool HazFullAllowService
        {
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("hazfullallowservice", AppConfig.dc), true); }
            set
            {
                if (value != HazFullAllowService)
                {
                    SettingsHelper.SaveSetting("hazfullallowservice", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public bool HazFullAllowWaitNLoad
        {
            // The key is the property name lowercased, hazfullallowwaitnload. All six keys share
            // the hazfullallow prefix and must stay distinct so that each service switches on its
            // own.
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("hazfullallowwaitnload", AppConfig.dc), true); }
            set
            {
                if (value != HazFullAllowWaitNLoad)
                {
                    SettingsHelper.SaveSetting("hazfullallowwaitnload", Convert.ToString(value), AppConfig.dc);
                }
            }
        }
    }
}
