/*
 * Static helpers that turn the various spellings of a private MSMQ queue name into the forms the
 * rest of the code uses: a bare name, a direct format name on this machine, or a local path. Each
 * rewrite hinges on finding the private$\ segment. The input is returned as given when a step
 * throws or, for GetQueueNameFromPath, when the segment is absent.
 */
using System;
using System.Linq;
using System.Messaging;

namespace Welrobex.Messaging.Common.MSMQ
{
    public class MsmqHelper
    {                       
        private const string possibleQueuePrefix = @"private$\";
        private const string requiredQueuePrefix = @"DIRECT=OS:";
        private const string requiredQueuePrefixFormat = @"DIRECT=OS:{0}\private$\{1}";
        private const string QueuePathFormat = @".\private$\{0}";


        /// <summary>
        /// Returns what follows private$\ with every backslash removed, so
        /// DIRECT=OS:host\private$\orders gives orders. Input without that segment, including null,
        /// comes back unchanged.
        /// </summary>
        internal static string GetQueueNameFromPath(string queuePath)
        {
            int pos = -1;
            string queueName = "";
            if (queuePath != null && queuePath.Contains(possibleQueuePrefix))
            {
                try
                {
                    pos = queuePath.IndexOf(possibleQueuePrefix);
                }
                catch
                {
                    pos = -1;
                }

                if (pos >= 0)
                {
                    queueName = queuePath.Substring(pos + possibleQueuePrefix.Length).Replace(@"\", "");
                }
                else
                {
                    queueName = queuePath;
                }
            }
            else
            {
                queueName = queuePath;
            }
            return queueName;
        }

        /// <summary>
        /// When the private$\ segment starts within the first ten characters (the length of
        /// DIRECT=OS:), the result is DIRECT=OS:, then the lower-cased machine name, \private$\ and
        /// the lower-cased rest. So .\private$\Orders ends in \private$\orders, and a bare name
        /// such as Orders is wrapped the same way.
        /// </summary>
        public static string GetQueueFullPath(string queuePath)
        {
            string fullQueuePath = "";
            try
            {
                if (queuePath.Contains(possibleQueuePrefix))
                {
                    int pos = queuePath.IndexOf(possibleQueuePrefix);
                    // A pos below ten means no DIRECT=OS: host part comes before the segment. A
                    // longer prefix, as in DIRECT=OS:host\private$\q where pos is 14, keeps the
                    // path as given.
                    if (queuePath != null && queuePath.Length > MsmqHelper.possibleQueuePrefix.Length && pos < requiredQueuePrefix.Length)
                    {
                        int startPos = pos + possibleQueuePrefix.Length;

                        fullQueuePath = String.Format(requiredQueuePrefixFormat,
                                                      Environment.MachineName.ToLower(), 
                                                      queuePath.Substring(startPos).ToLower());
                    }
                    else
                    {
                        fullQueuePath = queuePath;
                    }
                }
                else
                {
                    fullQueuePath = String.Format(requiredQueuePrefixFormat, Environment.MachineName.ToLower(), queuePath.ToLower());
                }
            }
            catch
            {
                fullQueuePath = queuePath;
            }

            // Applied to every outcome, so FormatName:DIRECT=OS:host\private$\q (segment at 25,
            // kept as given) returns as DIRECT=OS:host\private$\q.
            fullQueuePath = fullQueuePath.Replace("FormatName:", "");

            return fullQueuePath;
        }

        /// <summary>
        /// Returns the local path .\private$\ followed by a name. Text after private$\ keeps its
        /// case, so DIRECT=OS:host\private$\Orders gives .\private$\Orders. A name without the
        /// segment is lower-cased and stripped of backslashes, so Orders gives .\private$\orders. A
        /// null input throws inside the try and comes back as null.
        /// </summary>
        public static string GetQueuePath(string queuePath)
        {
            string path = "";

            try
            {
                if (queuePath.Contains(possibleQueuePrefix))
                {
                    int pos = queuePath.IndexOf(possibleQueuePrefix);
                    if (pos >= 0)
                    {
                        path = String.Format(QueuePathFormat, queuePath.Substring(pos + possibleQueuePrefix.Length));
                    }
                    else
                    {
                        path = queuePath;
                    }
                }
                else
                {
                    path = String.Format(QueuePathFormat, queuePath.ToLower().Replace(@"\", ""));
                }
            }
            catch
            {
                path = queuePath;
            }

            return path;
        }

        /// <summary>
        /// Lists the private queues of the machine this process runs on, looked up by its machine
        /// name.
        /// </summary>
        public static MessageQueue[] GetPrivateMessageQueueArray()
        {
            return MessageQueue.GetPrivateQueuesByMachine(Environment.MachineName);
        }
    }
}
