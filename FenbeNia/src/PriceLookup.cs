/*
 * Keeps price lookup and quick quote options in memory and writes each change to a named setting
 * through SettingsHelper, using the context given at construction. Each setter saves only when the
 * new value differs from the current one, so assigning the current value causes no write. Getters
 * return only the in-memory fields, which start at the defaults below.
 */
using Zalronia.DataBase;
using CsvHelper;
using FenbeNia;

namespace FenbeNia
{
    public class PriceLookup
    {
        /// <summary>
        /// Each instance saves through the context passed to its own constructor.
        /// </summary>
        Zalronia.DataBase.ZalroniaDataContext _dc;

        /// <summary>
        /// A setter updates its field only after SaveSetting returns, so if saving throws, the
        /// in-memory value keeps its old state.
        /// </summary>
        private bool quickQuoteEnabled = false;
        private bool quickQuoteSendEmail = false;
        private bool quickQuoteAutoSendOnPriceRetrieval = true;
        private bool quickQuotePhoneNoRequired = true;
        private bool quickQuoteEmailRequired = true;
        private bool retrieveSkipTonnage = false;

        private string quickQuoteAccount = "";
        private string defaultWasteType = "";
        private string defaultOutlet = "";
        private string defaultUnit = "";
        


        /// <summary>
        /// The context is kept for the life of the instance, and every setter uses it; it is not
        /// disposed here.
        /// </summary>
        public PriceLookup(Zalronia.DataBase.ZalroniaDataContext dc)
        {
            _dc = dc;
        }

        public bool QuickQuoteEnabled
        {
            get { return quickQuoteEnabled; }
            set 
            {
                // Booleans are stored as the text from bool.ToString, that is "True" or "False".
                if(value != quickQuoteEnabled)
                {
                    SettingsHelper.SaveSetting("pricelookupquickquoteenabled", value.ToString(), _dc);
                    quickQuoteEnabled = value;
                }
            }
        }

        public bool QuickQuotePhoneNoRequired
        {
            get { return quickQuotePhoneNoRequired; }
            set 
            {
                if(value != quickQuotePhoneNoRequired)
                {
                    SettingsHelper.SaveSetting("pricelookup_quickquote_phonenorequired", value.ToString(), _dc);
                    quickQuotePhoneNoRequired = value;
                }
            }
        }

        public bool QuickQuoteEmailRequired
        {
            get { return quickQuoteEmailRequired; }
            set 
            {
                if(value != quickQuoteEmailRequired)
                {
                    SettingsHelper.SaveSetting("pricelookup_quickquote_emailrequired", value.ToString(), _dc);
                    quickQuoteEmailRequired = value;
                }
            }
        }

        public string QuickQuoteAccount
        {
            get { return quickQuoteAccount; }
            set 
            {
                // A null value counts as different from the stored string and reaches
                // value.ToString(), which throws NullReferenceException; the field and the setting
                // then stay unchanged.
                if(value != quickQuoteAccount)
                {
                    SettingsHelper.SaveSetting("pricelookup_quickquote_account", value.ToString(), _dc);
                    quickQuoteAccount = value;
                }
            }
        }

        public string DefaultWasteType
        {
            get { return defaultWasteType; }
            set 
            {
                if(value != defaultWasteType)
                {
                    SettingsHelper.SaveSetting("pricelookupdefaultwastetype", value.ToString(), _dc);
                    defaultWasteType = value;
                }
                    
            }
        }

        public string DefaultOutlet
        {
            get { return defaultOutlet; }
            set 
            {
                if(value != defaultOutlet)
                {
                    SettingsHelper.SaveSetting("pricelookupdefaultoutlet", value.ToString(), _dc);
                    defaultOutlet = value;
                }

            }
        }

        public string DefaultUnit
        {
            get { return defaultUnit; }
            set { 
                if(value != defaultUnit)
                {
                    SettingsHelper.SaveSetting("pricelookupdefaultunit", value.ToString(), _dc);
                    defaultUnit = value;
                }
            
            }
        }

        public bool QuickQuoteSendEmail
        {
            get { return quickQuoteSendEmail; }
            set 
            {
                if(value != quickQuoteSendEmail)
                {
                    // This key lacks the pricelookup prefix the other keys share, so any code
                    // reading the option must use exactly this text.
                    SettingsHelper.SaveSetting("quickquotesendemail", value.ToString(), _dc);
                    quickQuoteSendEmail = value;
                }
            }
        }

        public bool QuickQuoteAutoSendOnPriceRetrieval
        {
            get { return quickQuoteAutoSendOnPriceRetrieval; }
            set 
            {
                if(value != quickQuoteAutoSendOnPriceRetrieval)
                {
                    SettingsHelper.SaveSetting("quickquoteqautosendonpriceretrieval", value.ToString(), _dc);
                    quickQuoteAutoSendOnPriceRetrieval = value;
                }
            }
        }

        public bool RetrieveSkipTonnage
        {
            get { return retrieveSkipTonnage; }
            set 
            {
                if(value != retrieveSkipTonnage)
                {
                    // The key's text does not follow the property name; anything reading the
                    // setting goes by this exact key.
                    SettingsHelper.SaveSetting("quickquoteqautoretrievaltonnageatsametimeasskip", value.ToString(), _dc);
                    retrieveSkipTonnage = value;
                }
            }
        }
    }
}
