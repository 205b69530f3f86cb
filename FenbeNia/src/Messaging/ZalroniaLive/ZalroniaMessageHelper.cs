using Zalronia.DataBase;

namespace FenbeNia.Messaging.ZalroniaLive
{
    /// <summary>
    /// Settings whose text goes out to the handhelds; each member's name is its setting key.
    /// </summary>
    public enum ExternalDataType
    {
        MaterialExtRef1Label,
        MaterialExtRef2Label,
        MaterialExtRef3Label
    }

    public class ZalroniaMessageHelper
    {
        /// <summary>
        /// The label stored under the setting, or defaultLabel when none is stored.
        /// </summary>
        public static string LoadExternalReference(ZalroniaDataContext dc, ExternalDataType setting, string defaultLabel)
        {
            string label = SettingsHelper.LoadSetting(setting.ToString(), dc);
            return string.IsNullOrEmpty(label) ? defaultLabel : label;
        }
    }
}
