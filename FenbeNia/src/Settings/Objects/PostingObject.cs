/*
 * Holds the ledger posting options: three switches that default to false and one invoice number
 * prefix that defaults to empty text. Each is read from and written to the shared settings store
 * through SettingsHelper with AppConfig.dc. No value is kept in the object, so the store is the
 * only source of truth.
 */
using System;

namespace FenbeNia.Settings.Objects
{
    /// <summary>
    /// Ledger posting options of the finance settings.
    /// Every setting is read from the store on each get; a setter saves only a changed value.
    /// </summary>
    public class PostingObject
    {
        public bool UseGridNominals
        {
            // false is given to CastAsBool here, so grid nominals stay off until "True" has been
            // saved under postingusegridnominals.
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingusegridnominals", AppConfig.dc), false); }
            set
            {
                if (value != UseGridNominals)
                {
                    SettingsHelper.SaveSetting("postingusegridnominals", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public bool DisableJournalPost
        {
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingdisablejournalpost", AppConfig.dc), false); }
            set
            {
                if (value != DisableJournalPost)
                {
                    SettingsHelper.SaveSetting("postingdisablejournalpost", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public string InvoiceNoPrefix
        {
            // Unlike the switches, the prefix goes through LoadSettingWithDefault with "" as the
            // default, so an unset prefix reads as empty text rather than null.
            get { return SettingsHelper.LoadSettingWithDefault("postinginvoicenoprefix", "", AppConfig.dc); }
            set
            {
                // String != compares by value and is case-sensitive. Changing "inv" to "INV"
                // therefore triggers a save, while reassigning the same text does not.
                if (value != InvoiceNoPrefix)
                {
                    SettingsHelper.SaveSetting("postinginvoicenoprefix", Convert.ToString(value), AppConfig.dc);
                }
            }
        }

        public bool Sage200LeaveNominalAnalysisTransactionAnalysisCodeBlank
        {
            // The key is the whole property name lowercased after the posting prefix. Renaming the
            // property leaves the key alone, but editing the key strands any value already stored
            // under the old one.
            get { return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingsage200leavenominalanalysistransactionanalysiscodeblank", AppConfig.dc), false); }
            set
            {
                if (value != Sage200LeaveNominalAnalysisTransactionAnalysisCodeBlank)
                {
                    SettingsHelper.SaveSetting("postingsage200leavenominalanalysistransactionanalysiscodeblank", Convert.ToString(value), AppConfig.dc);
                }
            }
        }
    }
}
