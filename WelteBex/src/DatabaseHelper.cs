/*
 * Creates the two database contexts the service uses: the main Zalronia context from the
 * application config, and the store context, whose connection string is read as a setting from the
 * main database.
 */
using System.Configuration;
using FenbeNia;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace Zalronia.MobileMessageServer
{
    class DatabaseHelper
    {
        public static ZalroniaDataContext GetZalroniaDataContext()
        {
            // Needs a "Zalronia" connection string in the application config.
            return new ZalroniaDataContext(ConfigurationManager.ConnectionStrings["Zalronia"].ConnectionString);
        }

        public static ZalroniaStoreDataContext GetZalroniaStoreDataContext()
        {
            return new ZalroniaStoreDataContext(SettingsHelper.LoadSetting("appservicezalroniastoreconn", GetZalroniaDataContext()));
        }
    }
}
