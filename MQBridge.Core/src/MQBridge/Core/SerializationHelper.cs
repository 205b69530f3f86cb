/*
 * Turns request and response objects into GZip-compressed XML and back, writing a debug copy of
 * the XML to the log each time. Each method serialises twice, once for the log and once for the
 * real result. On receipt the log text is rebuilt by serialising the deserialised object again.
 * Unless LogMessageBody is set, each body's contents are replaced by their length. ReadFully
 * drains a stream into a byte array.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace MQBridge.Core
{
    public class SerializationHelper
    {

        static log4net.ILog log = log4net.LogManager.GetLogger("MQBridgeServer");

        public static byte[] SerialiseAsXmlAndCompress(Object o, Type type, bool LogMessageBody = false)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlSerializer xmlSerializer = new XmlSerializer(type);
                xmlSerializer.Serialize(memoryStream, o);

                var bytes = memoryStream.ToArray();
                var s = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                if (LogMessageBody)
                {

                    log.Debug("Response: (" + s + ")");
                }
                else
                {  //Remove the body text of messages for viewing:
                    string[] splitstring = new string[2] { "<Body>", "</Body>" };
                    // Splitting on both tags and dropping empty pieces leaves text outside and
                    // inside bodies alternating; pieces at even positions are kept and those at
                    // odd positions are replaced. For "<m><Body>xyzw</Body></m>" the pieces are
                    // "<m>", "xyzw" and "</m>", logged as "<m><Body>length was (4)</Body></m>".
                    var pieces = s.Split(splitstring, StringSplitOptions.RemoveEmptyEntries);
                    bool skip = false;
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < pieces.Length; i++)
                    {
                        skip = !skip;
                        if (skip)
                        { //The First part of the split (which is not body )
                            sb.Append(pieces[i]);
                        }
                        else
                        {
                            // The length is that of the body as serialised text, which
                            // XmlSerializer writes as base64, not the raw byte count.
                            sb.AppendFormat("<Body>length was ({0})</Body>",
                                            string.IsNullOrWhiteSpace(pieces[i]) ? 0 : pieces[i].Length);
                        }
                    }
                    log.Debug("Response: (" + sb.ToString() + ")");
                }
            }
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // leaveOpen is true so memoryStream survives the GZipStream's disposal, which must
                // happen before ToArray so that the final compressed data is written.
                using (GZipStream gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(type);
                    xmlSerializer.Serialize(gZipStream, o);
                }
                return memoryStream.ToArray();
            }
        }

        public static Object DecompressAndDeserialiseFromXml(byte[] data, Type type, bool LogMessageBody = false)
        {
            Object o = null;
            using (var memoryStream = new MemoryStream(data))
            {
                // leaveOpen only stops the MemoryStream from being closed early; the outer using
                // still disposes it.
                using (GZipStream gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress, true))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(type);
                    o = xmlSerializer.Deserialize(gZipStream);
                }
            }
            using (MemoryStream m = new MemoryStream())
            {
                XmlSerializer xmlSerializer = new XmlSerializer(type);
                // The logged request is regenerated from the deserialised object, so it shows what
                // was parsed rather than the exact bytes received.
                xmlSerializer.Serialize(m, o);

                var bytes = m.ToArray();
                var s = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                if (LogMessageBody)
                {

                    log.Debug("Request: (" + s + ")");
                }
                else
                {  //Remove the body text of messages for viewing:

                    string[] splitstring = new string[2] { "<Body>", "</Body>" };
                    var pieces = s.Split(splitstring, StringSplitOptions.RemoveEmptyEntries);
                    bool skip = false;
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < pieces.Length; i++)
                    {
                        skip = !skip;
                        if (skip)
                        { //The First part of the split (which is not body )
                            sb.Append(pieces[i]);
                        }
                        else
                        {
                            sb.AppendFormat("<Body>length was ({0})</Body>", string.IsNullOrWhiteSpace(pieces[i]) ? 0 : pieces[i].Length);
                        }
                    }
                    log.Debug("Request: (" + sb.ToString() + ")");
                }
            }

            return o;
        }

        public static byte[] ReadFully(Stream input)
        {
            // Reads in 16 KB chunks until Read returns 0, so the stream has to reach its end for
            // the call to return.
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
    }
}
