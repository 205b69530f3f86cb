/*
 * Saves a mobile print-out as a document in the store database unless a document with the same
 * name already exists for the given lookup id and store type, so a print-out resent under the same
 * name is stored only once.
 */
using System.Linq;
using System.Text;
using FenbeNia;
using static FenbeNia.DocumentHelper;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace Zalronia.MobileMessageServer
{
    class MobilePrintOutHelper
    {
        public static void StoreTicketPrintAsDocument(string name, string lookupId, StoreType storeType, string printOut,  string user, ZalroniaDataContext dc)
        {
            // The store context is opened and disposed here, while dc belongs to the caller and is
            // only passed through.
            using (ZalroniaStoreDataContext wsc  = DatabaseHelper.GetZalroniaStoreDataContext())
            {
                bool excludeGlobal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("documentexcludeglobalwithtarget", dc), true);
                var documents = DocumentHelper.GetDocuments(lookupId, storeType, excludeGlobal, null, wsc);

                bool printOutAlreadyExists = documents.Any(d => d.Name == name);
                if (!printOutAlreadyExists)
                {
                    // The print-out text is stored as its UTF-8 bytes.
                    long documentId = DocumentHelper.AddDocument(name, $"Copy of print out from mobile.", lookupId, storeType, "", false, false, null, System.Text.Encoding.UTF8.GetBytes(printOut), false, DocumentTargetType.None, user, dc, wsc);
                    WelteBexLogHelper.Log.InfoFormat("{0} from mobile has been stored as document Id {1} in the ZalroniaStore database.", name, documentId);
                }
                else
                {
                    WelteBexLogHelper.Log.WarnFormat("A document already exists for {0} Id {1} with the name '{2}'.", storeType, lookupId, name);
                }
            }
        }
    }
}
