/*
 * Reads an XML bridge configuration file into settings, clients, queue templates, queues and
 * distribution rules, and picks a concrete configuration subclass for the queuing technology in
 * use. LoadMQBridge loads the document and parses each section with its own loader; each loader
 * catches its own errors and returns whatever it had parsed before the failure. It then counts the
 * operating modes of the concrete queues to choose between SqlMQConfiguration and
 * MsmqConfiguration, and a mixed or unknown set yields null. Instances expose the parsed
 * collections as public fields and can expand a placeholder in a queue template into a concrete
 * queue. The file also defines the plain data types the loaders fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Welrobex.Messaging.Common.MSMQ;

namespace Welrobex.Messaging.Common
{
    /// <summary>
    /// The essential idea behind the mqbridge is to transparently obfuscate the location of messages so that if the flavour of the
    /// Message Queueing System changes the clients only need to know the message labels and contents.
    /// </summary>
    public abstract class MessagingConfiguration : IDisposable
    {
 
        // *--- EVENT LOGGING ---* //
        public log4net.ILog log;
        
        public static String MQBridgeConfig_FILENAME = @"\MQBridge.config";
        
        // * --- Configuration - PROPERTIES --- * //

        public Welrobex.Messaging.Common.MSMQ.MsmqConfiguration MsmqConfiguration
        {
            // The cast succeeds only when this instance really is an MsmqConfiguration; on any
            // other subclass it throws InvalidCastException.
            get
            {
                return (Welrobex.Messaging.Common.MSMQ.MsmqConfiguration)this;
            }
        }
        public SqlMQConfiguration SqlMQConfiguration
        {
            // The cast succeeds only when this instance really is a SqlMQConfiguration; on any
            // other subclass it throws InvalidCastException.
            get
            {
                return (SqlMQConfiguration)this;
            }
        }

        /// <summary>
        /// Stores the given collections by reference, so any later change made through the caller's
        /// references is seen here. The client dictionary keeps the comparer the caller built it
        /// with: case-insensitive from LoadMQBridge, default (case-sensitive) from the loader that
        /// takes an explicit operating mode.
        /// </summary>
        protected MessagingConfiguration(Setting theseSettings,
            Dictionary<string, Client> theseClients, 
            Dictionary<string, Queue> theseQueueTemplates, 
            Dictionary<string, Queue> theseQueues, 
            List<DistributionRule> theseDistributionRules, 
            String ConfigFileName, 
            log4net.ILog thelog)
        {

            this.Settings = theseSettings;
            this._Clients = theseClients;
            this._QueueTemplates = theseQueueTemplates;
            this._Queues = theseQueues;
            this.DistributionRules = theseDistributionRules;
            this.ConfigFileName = ConfigFileName;
            this.log = thelog;
        }
        /// <summary>
        /// Constructor assumed by the SqlMQConfiguration and the MsmqConfiguration.
        /// </summary>
        protected MessagingConfiguration()
        {
            // Subclasses that build a configuration by hand start here. They get default Setting
            // values with message-body logging off, empty collections with client ids matched
            // case-insensitively, no file name, and a logger named MessagingConfiguration.
            this.Settings = new Setting();
            this.Settings.LogMessageBody = false;
            this._Clients = new Dictionary<string, Client>(StringComparer.OrdinalIgnoreCase);
            this._QueueTemplates = new Dictionary<string, Queue>();
            this._Queues = new Dictionary<string, Queue>();
            this.DistributionRules = new List<DistributionRule>();
            this.ConfigFileName = null;
            this.log = log4net.LogManager.GetLogger("MessagingConfiguration");
        }

        /// <summary>
        /// Holds the full path given to the loader, or null when the parameterless constructor was
        /// used.
        /// </summary>
        public string ConfigFileName { get; set; }
        public string ServiveLogName { get; set; }

        public Setting Settings = new Setting();

        /// <summary>
        /// These correspond to the clients in the mqbridge.config file.
        /// </summary>
        public Dictionary<string, Client> _Clients = new Dictionary<string, Client>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// These correspond to the queues in the mqbridge.config file.
        /// </summary>
        public Dictionary<string, Queue> _QueueTemplates = new Dictionary<string, Queue>();

        /// <summary>
        /// These correspond to the queues in the mqbridge.config file.
        /// </summary>
        public Dictionary<string, Queue> _Queues = new Dictionary<string, Queue>();

        /// <summary>
        /// These correspond to the distribution rules in the mqbridge.config file.
        /// </summary>
        public List<DistributionRule> DistributionRules = new List<DistributionRule>();

        /// <summary>
        /// One of these will exist for each Message Queueing System.
        /// </summary>
        private IMessageQueuingSystem _IMessageQueuingSystem;
        private IMessageQueuingSystem SetIMessageQueuingSystem
        {
            set
            {
                _IMessageQueuingSystem = value;
            }
        }

        /// <summary>
        /// One of these will exist for each Message Queueing System.
        /// </summary>
        public IMessageQueuingSystem IMessageQueuingSystem
        {
            // Returns whatever was stored through the private setter; the field is null until that
            // happens.
            get
            {
                return _IMessageQueuingSystem;
            }
        }

        /// <summary>
        /// Each subclass reports the single mode it implements, so callers can branch without type
        /// checks.
        /// </summary>
        public abstract Queue.OperatingModes OperatingMode { get; }
        /// <summary>
        /// Classifies a set of queues by counting how many queues there are of each OperatingMode.
        /// Only the number of distinct modes decides the result. Two MSMQ queues give {MSMQ:2}, one
        /// key, so the result is MSMQ. One MSMQ queue and one SQL queue give two keys, so the
        /// result is MIXED. An empty set gives UNKNOWN.
        /// </summary>
        public static Queue.OperatingModes GetOperatingModeFromConfiguration(Dictionary<string, Queue> Queues)
        {
            Queue.OperatingModes Result = Queue.OperatingModes.NOTSET;

            // To examine our MQBridge.config File and find the type of system that has been defined,

            Dictionary<Queue.OperatingModes, int> operatingModes = new Dictionary<Queue.OperatingModes, int>();

            // With no queues there is nothing to classify, so the loop and the key count below are
            // skipped.
            if (Queues.Values.Count > 0)
            {

                foreach (Queue thisQueue in Queues.Values)
                {

                    // Add this operating mode the dictionary if it doesn't exist. 
                    Queue.OperatingModes thisOperatingMode = thisQueue.OperatingMode;
                    if (operatingModes.ContainsKey(thisOperatingMode))
                    {
                        operatingModes[thisOperatingMode] = operatingModes[thisOperatingMode] + 1;
                    }
                    else
                    {
                        operatingModes.Add(thisOperatingMode, 1);
                    }

                }

                // At least one key exists once any queue has been counted, so anything other than
                // exactly one key means two or more distinct modes.
                if (operatingModes.Count != 1)
                {
                    // More than one type of queue is defined:
                    Result = Queue.OperatingModes.MIXED;
                }
                else
                {
                    var enumerator = operatingModes.GetEnumerator();
                    // With exactly one entry in the dictionary, MoveNext moves onto it, and its
                    // key is the mode every queue shares.
                    if (enumerator.MoveNext())
                    {
                        Result = enumerator.Current.Key;
                    }
                    else
                    {
                        Result = Queue.OperatingModes.UNKNOWN;
                    }
                }
            }
            else
            {
                // For the moment we don't know.
                Result = Queue.OperatingModes.UNKNOWN;
            }

            return Result;
        }



        // * ------------------ * //
        // * STATIC METHODS     * //
        // * ------------------ * //
        #region Static methods

        /// <summary>
        /// This method allows to specify the configuration filename 
        /// and construct the configuration
        /// </summary>
        public static MessagingConfiguration Load(String ConfigDirectory, String ConfigFileName, log4net.ILog thelog)
        {
            String FullFileName;

            // Path.Combine adds a separator between directory and file name when one is needed; if
            // the file name is itself rooted, the directory is dropped.
            FullFileName = System.IO.Path.Combine(ConfigDirectory, ConfigFileName);
            return Load(FullFileName, thelog);
        }

        /// <summary>
        /// This opens an MQBridge Configuration file
        /// </summary>
        public static MessagingConfiguration Load(String ConfigFileName, log4net.ILog thelog)
        {
            // The file name is logged here and again inside LoadXMLConfigurationDocument, because
            // LoadMQBridge also logs it when called directly.
            thelog.InfoFormat("Loading configuration from file {0}", ConfigFileName);
            return MessagingConfiguration.LoadMQBridge(ConfigFileName, thelog);
        }
        
        /// <summary>
        /// This method allows to specify the configuration filename 
        /// and construct the Configuration for the MyFleeteye
        /// </summary>
        public static MessagingConfiguration LoadMyFleeteye(String ConfigFileName, log4net.ILog thelog, Queue.OperatingModes operatingMode, Setting theseSettings)
        {
            // Opens the file only to check that it loads as XML; none of its sections are parsed.
            // The result gets the supplied settings and new empty collections. The caller's
            // operating mode picks the subclass, not the queues. MIXED, UNKNOWN, NOTSET or an
            // unreadable file all give null.
            MessagingConfiguration Result = null;

            XmlDocument xd = LoadXMLConfigurationDocument(ConfigFileName, thelog);
            if (xd != null)
            {
                // These dictionaries use the default comparer, so client ids here are
                // case-sensitive, unlike the ones built by LoadClients and the parameterless
                // constructor.
                Dictionary<string, Client> _Clients = new Dictionary<string, Client>();
                Dictionary<string, Queue> _QueueTemplates = new Dictionary<string, Queue>();
                Dictionary<string, Queue> _Queues = new Dictionary<string, Queue>();
                List<DistributionRule> _DistributionRules = new List<DistributionRule>();


                switch (operatingMode)
                {
                    case Queue.OperatingModes.SQL:
                        Result = new SqlMQConfiguration(theseSettings, _Clients, _QueueTemplates, _Queues, _DistributionRules, ConfigFileName, thelog);
                        break;

                    case Queue.OperatingModes.MSMQ:
                        Result = new Welrobex.Messaging.Common.MSMQ.MsmqConfiguration(theseSettings, _Clients, _QueueTemplates, _Queues, _DistributionRules, ConfigFileName, thelog);
                        break;

                    case Queue.OperatingModes.MIXED:
                        break;
                }
            }
            return Result;
        }



        /// <summary>
        /// This reads the MQBridge.Config Section.
        /// </summary>
        public static XmlDocument LoadXMLConfigurationDocument(String fileName, log4net.ILog thelog)
        {

            thelog.InfoFormat("Loading configuration from file {0}", fileName);

            XmlDocument xd = new XmlDocument();
            // A null resolver stops Load from fetching external DTDs or entities that the file
            // refers to.
            xd.XmlResolver = null;
            try
            {
                // Any load failure, such as a missing file or malformed XML, is logged and turned
                // into null, which every caller checks before going on.
                xd.Load(fileName);
            }
            catch(Exception e)
            {
                thelog.Warn("Error loading config file.", e);
                return null;
            }

            return xd;

        }

        /// <summary>
        /// Builds a Setting from its defaults and overrides only the keys it recognises. A null
        /// node, for example when the Settings section is missing, returns the defaults unchanged.
        /// Each child element must carry key and value attributes.
        /// </summary>
        protected static Setting LoadMQBridgeSettings(XmlNode settingsNode, log4net.ILog thelog)
        {
            Setting theseSettings = new Setting();
            if (settingsNode == null)
            {
                return theseSettings;
            }

            foreach (XmlNode node in settingsNode.ChildNodes)
            {
                // Comments, whitespace and other non-element nodes are skipped.
                if (node.NodeType == XmlNodeType.Element)
                {
                    string key = "";
                    string value = "";

                    try
                    {
                        // If the key or value attribute is missing, the indexer returns null and
                        // reading Value throws. The catch below then logs and moves on to the next
                        // element, so one bad entry does not stop the others. In that log the key
                        // may still be empty.
                        key = node.Attributes["key"].Value.Trim();
                        value = node.Attributes["value"].Value.Trim();

                        // Keys are lowered before matching, so "MaxBatchSize" and "maxbatchsize"
                        // are treated alike. Unrecognised keys are ignored without any log.
                        switch (key.ToLower())
                        {

                            case "mqbridgeserveraddress":
                                theseSettings.MQBridgeServerAddress = value;
                                break;

                            case "maxbatchsize":
                                // Non-numeric text makes Convert.ToInt32 throw; the catch logs it
                                // and the default of 51200 stays.
                                theseSettings.MaxBatchSize = Convert.ToInt32(value);
                                break;

                            case "maxbatchlength":
                                theseSettings.MaxBatchLength = Convert.ToInt32(value);
                                break;


                            case "defaultinboundqueuename":
                                theseSettings.DefaultInboundQueueName = value;
                                break;

                            case "clientinboundqueuetemplate":
                                theseSettings.ClientInboundQueueTemplate = value;
                                break;

                            case "clientoutboundqueuetemplate":
                                theseSettings.ClientOutboundQueueTemplate = value;
                                break;

                            case "allowclientifoutboundqueueexists":
                                // ParseBool only looks at the first character, so "yes", "True"
                                // and "1" all give true.
                                theseSettings.AllowClientIfOutboundQueueExists = MessagingConfiguration.ParseBool(value);
                                break;

                            case "switchoffalljournallingsupport":
                                theseSettings.SwitchOffAllJournallingSupport = MessagingConfiguration.ParseBool(value);
                                break;

                            case "logmessagebody":
                                theseSettings.LogMessageBody = MessagingConfiguration.ParseBool(value);
                                break;

                            case "workerthreadcount":
                                // Convert.ToInt16 throws on text that is not a number or on values
                                // outside -32768 to 32767. For example, "40000" is logged as an
                                // error and the default of 6 stays.
                                theseSettings.WorkerThreadCount = Convert.ToInt16(value);
                                break;

                            case "maxprocessqueuecount":
                                theseSettings.MaxProcessQueueCount = Convert.ToInt16(value);
                                break;

                            case "test_http503_gapbetweengoodreceipts_negativeisnohttp503sent":
                                theseSettings.Test_HTTP503_GapBetweenGoodReceipts_NegativeIsNoHTTP503Sent = Convert.ToInt16(value);
                                break;

                            case "interprocessingsleepmilliseconds":
                                theseSettings.InterprocessingSleepMilliseconds = Convert.ToInt16(value);
                                break;

                            case "useduplicationchecking":
                                // Unlike ParseBool, Convert.ToBoolean accepts only "true" or
                                // "false" in any case. Text such as "yes" throws and is logged,
                                // and the default true stays.
                                theseSettings.UseDuplicationChecking = Convert.ToBoolean(value);
                                break;

                            case "maximumqueuedmillisecondsallowedbeforereturninganhttp503timeout":
                                theseSettings.MaximumQueuedMillisecondsAllowedBeforeReturningAnHTTP503Timeout = Convert.ToInt32(value);
                                break;

                            case "logacautionifprocessingtookthismanymillisecondsorlonger":
                                theseSettings.LogACautionIfProcessingTookThisManyMilliSecondsOrLonger = Convert.ToInt32(value);
                                break;
                            case "deviceloggingmode":
                                Setting.DeviceLoggingModes temp;
                                // Text that does not parse falls back to None instead of throwing.
                                // This TryParse overload matches names case-sensitively and also
                                // accepts numeric text.
                                if (!Enum.TryParse<Setting.DeviceLoggingModes>(value, out temp))
                                    temp = Setting.DeviceLoggingModes.None;
                                theseSettings.DeviceLoggingMode = temp;
                                break;

                        }
                    }
                    catch(Exception Ex)
                    {
                        thelog.Warn(String.Format("Error reading setting '{0}'.", key), Ex);
                    }
                }
            }

            return theseSettings;
        }





        /// <summary>
        /// Reads each element under /MQBridge/Clients into a Client keyed by its id attribute,
        /// compared case-insensitively; Name and clientGroup are optional. If the section is
        /// missing, SelectSingleNode returns null and the loop throws at once, giving an empty
        /// dictionary. If an element has no id, the loop stops at it, keeping only the clients read
        /// before it.
        /// </summary>
        private static Dictionary<string, Client> LoadClients(XmlDocument xd, log4net.ILog thelog)
        {

            Dictionary<string, Client> theseClients = new Dictionary<string, Client>(StringComparer.OrdinalIgnoreCase);
            try
            {
                XmlNode node = xd.SelectSingleNode("/MQBridge/Clients");
                foreach (XmlNode client in node.ChildNodes)
                {

                    if (client.NodeType == XmlNodeType.Element)
                    {
                        Client thisClient = new Client();
                        thisClient.Id = client.Attributes["id"].Value;

                        XmlAttribute nameAttribute = client.Attributes["Name"];
                        if (nameAttribute != null)
                        {
                            thisClient.Name = nameAttribute.Value;
                        }

                        XmlAttribute clientGroupAttribute = client.Attributes["clientGroup"];
                        if (clientGroupAttribute != null)
                        {
                            thisClient.ClientGroup = clientGroupAttribute.Value;
                        }

                        // Because of the comparer, ids "A1" and "a1" collide, and the second one
                        // is dropped with a warning.
                        if (theseClients.ContainsKey(thisClient.Id) == false)
                        {
                            theseClients[thisClient.Id] = thisClient;
                        }
                        else
                        {
                            // A duplicate id does not replace the client already stored under it.
                            thelog.WarnFormat("Client Id {0} appears more than once in the list of clients. Only the first will be used.", thisClient.Id);
                        }
                    }
                } // for
            }
            catch
            {
                thelog.Warn("Error reading config section: /MQBridge/Clients");
            }
            return theseClients;
        }

        /// <summary>
        /// The element name, compared case-insensitively, chooses the queue type. msmqQueue needs
        /// name and path attributes; sqlServerQueue needs name, tableName and connectionString. A
        /// missing attribute throws out to the calling loader, whose catch ends that section. Any
        /// other element name is logged and gives null, which callers skip.
        /// </summary>
        private static Queue CreateQueueFromXmlNode(XmlNode node, log4net.ILog thelog)
        {
            switch (node.Name.ToLower())
            {
                case "msmqqueue":
                    MsmqQueue msmqQueue = new MsmqQueue();
                    msmqQueue.Name = node.Attributes["name"].Value;
                    // The Path setter lowercases the value, so the stored path is always
                    // lowercase.
                    msmqQueue.Path = node.Attributes["path"].Value;
                    return msmqQueue;
                case "sqlserverqueue":
                    SqlServerQueue sqlServerQueue = new SqlServerQueue();
                    sqlServerQueue.Name = node.Attributes["name"].Value;
                    sqlServerQueue.TableName = node.Attributes["tableName"].Value;
                    sqlServerQueue.ConnectionString = node.Attributes["connectionString"].Value;
                    return sqlServerQueue;
            }

            thelog.WarnFormat("Unsupported queue type '{0}'.", node.Name);
            return null;
        }


        /// <summary>
        /// Builds the template dictionary keyed by queue name, which is case-sensitive. When
        /// journalling is switched off, templates whose name contains "journal" in any case are
        /// left out, for example "Client_Journal". Templates with blank names are also left out.
        /// Otherwise every recognised template is kept. A missing section gives an empty dictionary
        /// through the catch.
        /// </summary>
        private static Dictionary<string, Queue> LoadQueueTemplates(XmlDocument xd, log4net.ILog thelog, Setting Settings)
        {
            Dictionary<string, Queue> theseQueueTemplates = new Dictionary<string, Queue>();
            try
            {
                XmlNode node = xd.SelectSingleNode("/MQBridge/QueueTemplates");

                if (Settings.SwitchOffAllJournallingSupport)
                {
                    foreach (XmlNode client in node.ChildNodes)
                    {
                        if (client.NodeType == XmlNodeType.Element)
                        {
                            Queue thisQueue = CreateQueueFromXmlNode(client, thelog);

                            // Journal queue templates are skipped when journalling is switched off.
                            if ((thisQueue != null) && (string.IsNullOrWhiteSpace(thisQueue.Name) == false) && !thisQueue.Name.ToLower().Contains("journal"))
                            {
                                // Indexer assignment means a later template with the same name
                                // replaces an earlier one without a warning.
                                theseQueueTemplates[thisQueue.Name] = thisQueue;
                            }
                        }
                    } // for
                }
                else
                {
                    foreach (XmlNode client in node.ChildNodes)
                    {
                        if (client.NodeType == XmlNodeType.Element)
                        {
                            Queue thisQueue = CreateQueueFromXmlNode(client, thelog);
                            if (thisQueue != null)
                            {
                                // As above, a repeated name keeps the last template read.
                                theseQueueTemplates[thisQueue.Name] = thisQueue;
                            }
                        }
                    } // for
                }
            }
            catch (Exception e)
            {
                thelog.Warn("Error reading config section: /MQBridge/QueueTemplates", e);
            }
            return theseQueueTemplates;
        }

        /// <summary>
        /// Builds the concrete queue dictionary keyed by the case-sensitive queue name. No journal
        /// filtering is applied here. A later queue with a repeated name replaces the earlier one.
        /// </summary>
        private static Dictionary<string, Queue> LoadQueues(XmlDocument xd, log4net.ILog thelog, Setting Settings)
        {
            Dictionary<string, Queue> theseQueues = new Dictionary<string, Queue>();
            try
            {
                XmlNode node = xd.SelectSingleNode("/MQBridge/Queues");
                foreach (XmlNode client in node.ChildNodes)
                {
                    if (client.NodeType == XmlNodeType.Element)
                    {
                        Queue thisQueue = CreateQueueFromXmlNode(client, thelog);
                        if (thisQueue != null)
                        {
                            theseQueues[thisQueue.Name] = thisQueue;
                        }
                    }
                } // for
            }
            catch (Exception e)
            {
                thelog.Warn("Error reading config section: /MQBridge/Queues", e);
            }
            return theseQueues;
        }

        /// <summary>
        /// The Distribution Rule allows you to nominate a Message Queue to send an an inbound message to, based on the message 
        /// label and/or which client it comes from.
        /// The processOtherRules attribute allows you to continue on to process other distribution rules. Only the first rule processed
        /// will be resolved unless a rule nominates processOtherRules
        /// 
        /// eg.  
        ///   If a message is received from a client of all clients that has a label that contains "WS_FleetStats", and "processOtherRules" is true, 
        ///   then Filter the location and forward to wherever it's assigned
        ///  <DistributionRule sendToQueue="FleetStatistics" clientGroup="" labelContains="WS_FleetStats" processOtherRules="true"/>
        ///   
        ///  For all messages except those filtered through the above, processOtherRules = "false" and sends it to "Zalronia_Inbound"
        ///  <DistributionRule sendToQueue="Zalronia_Inbound" clientGroup=""labelContains="" processOtherRules = "false"/>
        ///  
        /// </summary>
        private static List<DistributionRule> LoadDistributionRules(XmlDocument xd, log4net.ILog thelog, Setting Settings)
        {
            // Rules are kept in file order, which is the order they are later matched in. A
            // missing sendToQueue attribute throws and ends the loop, keeping only the rules read
            // before it. clientGroup and labelContains stay null when absent, and
            // processOtherRules stays false.
            List<DistributionRule> theseDistributionRules = new List<DistributionRule>();
            try
            {
                XmlNode node = xd.SelectSingleNode("/MQBridge/DistributionRules");
                foreach (XmlNode item in node.ChildNodes)
                {
                    if (item.NodeType == XmlNodeType.Element)
                    {
                        DistributionRule thisDistributionRule = new DistributionRule();

                        XmlAttribute clientGroupAttribute = item.Attributes["clientGroup"];
                        if (clientGroupAttribute != null)
                        {
                            thisDistributionRule.ClientGroup = clientGroupAttribute.Value;
                        }

                        XmlAttribute labelContainsAttribute = item.Attributes["labelContains"];
                        if (labelContainsAttribute != null)
                        {
                            thisDistributionRule.LabelContains = item.Attributes["labelContains"].Value;
                        }

                        thisDistributionRule.SendToQueue = item.Attributes["sendToQueue"].Value;


                        XmlAttribute processOtherRulesAttribute = item.Attributes["processOtherRules"];
                        if (processOtherRulesAttribute != null)
                        {
                            // Only "true" in any case gives true. For example, "True" is true,
                            // while "yes" or "1" is false, unlike ParseBool.
                            thisDistributionRule.ProcessOtherRules = processOtherRulesAttribute.Value.ToLower() == "true";
                        }

                        theseDistributionRules.Add(thisDistributionRule);
                    }
                } // for
            }
            catch
            {
                thelog.Warn("Error reading config section: /MQBridge/DistributionRules");
            }
            return theseDistributionRules;
        }


        /// <summary>
        /// Settings are parsed first because template loading reads SwitchOffAllJournallingSupport
        /// from them. The result is null when the file cannot be loaded, or when the queues do not
        /// share a single known mode.
        /// </summary>
        public static MessagingConfiguration LoadMQBridge(String ConfigFileName, log4net.ILog thelog)
        {
            MessagingConfiguration Result = null;

            XmlDocument xd = LoadXMLConfigurationDocument(ConfigFileName, thelog);
            if (xd != null)
            {
                Setting theseSettings = MessagingConfiguration.LoadMQBridgeSettings(xd.SelectSingleNode("/MQBridge/Settings"), thelog);
                Dictionary<string, Client> theseClients = LoadClients(xd, thelog);
                Dictionary<string, Queue> theseQueueTemplates = LoadQueueTemplates(xd, thelog, theseSettings);
                Dictionary<string, Queue> theseQueues = LoadQueues(xd, thelog, theseSettings);
                List<DistributionRule> theseDistributionRules = LoadDistributionRules(xd, thelog, theseSettings);

                // The subclass is chosen from the concrete queues only; templates play no part in
                // the choice.
                switch (GetOperatingModeFromConfiguration(theseQueues))
                {
                    case Queue.OperatingModes.SQL:
                        Result = new SqlMQConfiguration(theseSettings, theseClients, theseQueueTemplates, theseQueues, theseDistributionRules, ConfigFileName, thelog);
                        break;

                    case Queue.OperatingModes.MSMQ:
                        Result = new Welrobex.Messaging.Common.MSMQ.MsmqConfiguration(theseSettings, theseClients, theseQueueTemplates, theseQueues, theseDistributionRules, ConfigFileName, thelog);
                        break;

                    case Queue.OperatingModes.MIXED:
                        break;
                }

            }
            return Result;
        }
        #endregion

        /// <summary>
        /// Only the first character is checked. "yes", "True", "1" and "Y" give true, and "0",
        /// "no", empty and null give false. Because only that one character counts, "10" and "top"
        /// also give true.
        /// </summary>
        private static bool ParseBool(string boolString)
        {

            if (string.IsNullOrEmpty(boolString))
                return false;

            switch (boolString[0])
            {
                case '1': // Not RFC 2045, but interesting none the less
                case 't':
                case 'T':
                case 'y':
                case 'Y':
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Populates the placeholder in a queue template - without using any static queue as input so usable by dependent classes
        /// </summary>
        public Queue PopulatePlaceholderInTemplate(Queue queueTemplate, string placeholder, string value)
        {
 
            // Returns a new queue and leaves the template untouched. For MSMQ, the stored path is
            // already lowercase, so the placeholder is lowercased before replacing it, and the
            // setter lowercases the whole result. For example, path "private$\[clientid]_in" with
            // placeholder "[ClientId]" and value "Dev42" gives "private$\dev42_in". The name
            // becomes the value only when it is exactly "[ClientId]".
            if (queueTemplate is MsmqQueue)
            {
                MsmqQueue sourceQueue = (MsmqQueue)queueTemplate;
                MsmqQueue msmqQueue = new MsmqQueue();
                msmqQueue.Name = sourceQueue.Name;
                msmqQueue.Path = sourceQueue.Path.Replace(placeholder.ToLower(), value);
                
                if (msmqQueue.Name == "[ClientId]")
                {
                    msmqQueue.Name = value;
                }

                return msmqQueue;
            }
            else if (queueTemplate is SqlServerQueue)
            {
                SqlServerQueue sourceQueue = (SqlServerQueue)queueTemplate;
                SqlServerQueue sqlServerQueue = new SqlServerQueue();
                // For SQL Server queues, both the name and the table name are replaced
                // case-sensitively, and the connection string is copied as it is.
                sqlServerQueue.Name = sourceQueue.Name.Replace(placeholder, value);
                sqlServerQueue.TableName = sourceQueue.TableName.Replace(placeholder, value);
                sqlServerQueue.ConnectionString = sourceQueue.ConnectionString;
                return sqlServerQueue;
            }
            
            else
            {
                // A null template also lands here, because the type checks above are false for
                // null.
                log.WarnFormat("Unsupported message queue type.");
                return null;
            }

        }




        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Only records that disposal happened; this class holds nothing to release, and calls
        /// after the first do nothing. Subclasses can override this to free their own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }
        #endregion

        #region IDisposable Support

        // This code added to correctly implement the disposable pattern.
        public virtual void Dispose()
        {
            Dispose(true);
        }
        #endregion


    }

    /// <summary>
    /// A client read from the Clients section. Id is the dictionary key. Name defaults to empty,
    /// and ClientGroup is null when the attribute is absent.
    /// </summary>
    public class Client
    {
        public Client() { }

        public string Id;
        public string Name = "";
        public string ClientGroup;
    }

    /// <summary>
    /// Base for configured queues. Each subclass states its operating mode, which
    /// GetOperatingModeFromConfiguration counts.
    /// </summary>
    public abstract class Queue
    {
        protected Queue() { }


        public abstract OperatingModes OperatingMode { get; }

        /// <summary>
        /// The negative values are results of classification only; a Queue subclass in this file
        /// reports SQL or MSMQ.
        /// </summary>
        public enum OperatingModes
        {
            NOTSET = -2,
            UNKNOWN = -1,
            SQL = 0,
            MSMQ = 1,
            MIXED = 2,
        }

        public string Name = "";
    }

    public class Setting
    {

        public enum DeviceLoggingModes
        {
            None,
            AddedDeviceLogging,
            justDeviceLogging
        }

        #region Constructor(s)

        /// <summary>
        /// These defaults, together with the field initializers below, are what
        /// LoadMQBridgeSettings starts from, and only recognised keys override them.
        /// </summary>
        public Setting()
        {
            this.MaxProcessQueueCount = 30;
            this.WorkerThreadCount = 6;
            this.LogMessageBody = false;
            this.Test_HTTP503_GapBetweenGoodReceipts_NegativeIsNoHTTP503Sent = -1;
            this.MaximumQueuedMillisecondsAllowedBeforeReturningAnHTTP503Timeout = 3500;
            this.LogACautionIfProcessingTookThisManyMilliSecondsOrLonger = 10000;
            this.UseDuplicationChecking = true;
        }

        #endregion

        public string MQBridgeServerAddress { get; set; }
        public int MaxBatchSize = 51200; // In K
        public int MaxBatchLength = 1000; // Length of the list
        public bool AllowClientIfOutboundQueueExists;
        public string DefaultInboundQueueName = "";
        public string ClientInboundQueueTemplate = "";
        public string ClientOutboundQueueTemplate = "";
        public bool SwitchOffAllJournallingSupport;
        public bool LogMessageBody { get; set; }

        private bool _MSMQ_EnableConnectionCache = true;
        /// <summary>
        /// No settings key is read into this value, so it stays true unless code sets it.
        /// </summary>
        public bool MSMQ_EnableConnectionCache
        {
            get { return _MSMQ_EnableConnectionCache; }
            set { _MSMQ_EnableConnectionCache = value; }
        }

        /// <summary>
        /// This allows the TS MQ Bridge to Handle multithreaded devices
        /// </summary>
        public short WorkerThreadCount { get; set; }

        private DeviceLoggingModes _DeviceLoggingMode = Setting.DeviceLoggingModes.None;
        public DeviceLoggingModes DeviceLoggingMode
        {
            get { return _DeviceLoggingMode; }
            set { _DeviceLoggingMode = value; }
        }

        public short MaxProcessQueueCount { get; set; }

 
        /// <summary>
        /// When we have to start queueing devices Dont keep them waiting too long. 
        /// As an intermediate measure we let them queue for maybe four seconds so as a sortof a middle ground.
        /// </summary>
        public int MaximumQueuedMillisecondsAllowedBeforeReturningAnHTTP503Timeout { get; set; }


        /// <summary>
        /// These thresholds are simply for noting the amount of time the application took to process and forward 
        ///   an HTTP request sent from the Mobile Device.
        /// </summary>
        public int LogACautionIfProcessingTookThisManyMilliSecondsOrLonger { get; set; }


        /// <summary>
        /// Starts at -1 from the constructor, the negative case the name refers to.
        /// </summary>
        public short Test_HTTP503_GapBetweenGoodReceipts_NegativeIsNoHTTP503Sent { get; set; }

        public short InterprocessingSleepMilliseconds { get; set; }

        public bool UseDuplicationChecking { get; set; }
        
    }

    /// <summary>
    /// A distribution rule read in file order. ClientGroup and LabelContains are null when their
    /// attributes are absent.
    /// </summary>
    public class DistributionRule
    {
        public String ClientGroup; // empty for all
        public String LabelContains; // empty for all
        public string SendToQueue;
        public bool ProcessOtherRules;
    }

    public class MsmqQueue : Queue
    {

        /// <summary>
        /// Lowercasing on set means path comparisons and the placeholder replacement in
        /// PopulatePlaceholderInTemplate work on lowercase text; a null value is stored as null.
        /// </summary>
        public string Path
        {
            get
            {
                return this._Path;
            }
            set
            {
                if (value != null)
                {
                    this._Path = value.ToLower();
                }
                else
                {
                    this._Path = null;
                }
            }
        }
        public override OperatingModes OperatingMode
        {
            get
            {
                return OperatingModes.MSMQ;
            }
        }
        private string _Path = "";




    }

    /// <summary>
    /// TableName and ConnectionString are plain fields, null until the loader or placeholder
    /// expansion sets them.
    /// </summary>
    public class SqlServerQueue : Queue
    {
        public String TableName;
        public String ConnectionString;

        public override OperatingModes OperatingMode
        {
            get
            {
                return OperatingModes.SQL;
            }
        }

    }
}
