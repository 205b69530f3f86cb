using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Zalronia.DataBase;

namespace FenbeNia.Messaging
{
    /// <summary>
    /// Reads the XML bodies of device messages.
    /// </summary>
    public class MessageHelper
    {
        /// <summary>
        /// The caller casts the result to the requested type. XmlSerializer throws
        /// InvalidOperationException when the text does not match that type.
        /// </summary>
        public static object DeserialiseMessage(string messageString, Type type)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            using (StringReader reader = new StringReader(messageString))
            {
                return serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// The text of the first DeviceIdentifier element of the message, or an empty string when
        /// the message has none or is not XML.
        /// </summary>
        public static string ExtractDeviceIdentifierFromMessage(string messageString)
        {
            if (string.IsNullOrWhiteSpace(messageString))
            {
                return "";
            }

            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(messageString), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "DeviceIdentifier")
                        {
                            return reader.ReadElementContentAsString();
                        }
                    }
                }
            }
            catch (XmlException)
            {
            }
            return "";
        }

        /// <summary>
        /// Messages go to devices only while the enableMobileMessengerServerMessages setting is on.
        /// </summary>
        public static bool MobileMessengerServerMessagesEnabled(ZalroniaDataContext dc)
        {
            return ServiceSettingsHelper.GetSettingsInstance(false, dc).EnableMobileMessengerServerMessages;
        }
    }
}
