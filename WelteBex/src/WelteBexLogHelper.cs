/*
 * Provides one shared log4net logger, configured lazily on first access from log4net.config in the
 * executable's folder and also handed to FenbeNia.LogHelper so that library logs to the same
 * place.
 */
using log4net;
using System.IO;
using System.Reflection;

namespace Zalronia.MobileMessageServer
{
    class WelteBexLogHelper
    {
        private static ILog log = null;
        private static readonly object configureLock = new object();

        public static ILog Log
        {
            get
            {
                // Every read takes the lock, so concurrent first calls configure log4net only
                // once.
                lock (configureLock)
                {
                if (log == null)
                {
                    string ApplicationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    log4net.Config.XmlConfigurator.Configure(new FileInfo(Path.Combine(ApplicationPath, "log4net.config")));
                    log = LogManager.GetLogger("WelteBex");
                    FenbeNia.LogHelper.MyLog = log;
                }
                }
                return log;
            }
        }
    }
}
