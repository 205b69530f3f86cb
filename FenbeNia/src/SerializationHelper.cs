/*
 * Converts objects to and from XML text with XmlSerializer. ConvertClassToString serializes any
 * object by its runtime type into a memory stream and reads that stream back as a string.
 * DeSerializeAnObject picks one of seven fixed target types from a key string and reads through an
 * XmlReader that rejects DTDs and resolves nothing external. DeSerializeXML<T> lets the caller
 * name the target type instead. The methods are static and share no state.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime;
using System.Web.Services;
using System.Data.SqlTypes;
using System.Web;
using LanbeZo;
using log4net;
using FenbeNia.Models.Modules.Trade.Suspensions;
using FenbeNia.Modules.Haz;


namespace FenbeNia
{
    public class SerializationHelper
    {


        /// <summary>
        /// The serializer is built from o.GetType(), so o must not be null, and the output's root
        /// element follows the runtime type rather than the declared one.
        /// </summary>
        public static string ConvertClassToString(object o)
        {
            XmlSerializer x = new XmlSerializer(o.GetType());

            MemoryStream ms = new MemoryStream();
            x.Serialize(ms, o);

            // Serialize leaves the position at the end of the stream, so without this rewind
            // ReadToEnd would return an empty string.
            ms.Position = 0;

            string xmlstring;
            // Disposing the StreamReader also closes the MemoryStream it wraps.
            using (var reader = new StreamReader(ms))
            {
                xmlstring = reader.ReadToEnd();
            }
            return xmlstring;

        }

        #region DeSerializeAnObject
        /// <summary>
        /// The key is matched exactly and case-sensitively. For example, "CashSalesPart1"
        /// deserializes, but "cashsalespart1" matches no case and returns the placeholder plain
        /// object, not null.
        /// </summary>
        public static object DeSerializeAnObject(string xmlOfAnObject, string convertObject)
        {
            StringReader theObjReader = new StringReader(xmlOfAnObject);
            // With DtdProcessing set to Prohibit, any input that contains a DTD throws instead of
            // being parsed.
            XmlReader xmlReader = new XmlTextReader(theObjReader) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            object myObject = new object();

            
            // If deserialization throws, the exception still propagates, but only after the
            // finally block has closed both readers.
            try
            {
                switch (convertObject)
                {
                    
                    case "skiporderobject":
                        XmlSerializer deserializeObj = new XmlSerializer(new SmallSkipOrder().GetType());
                        myObject = (SmallSkipOrder)deserializeObj.Deserialize(xmlReader);
                        break;
                    case "suspensionruntracker":
                        XmlSerializer deserializeSuspension = new XmlSerializer(new SuspensionBulkCreateParams().GetType());
                        myObject = (SuspensionBulkCreateParams)deserializeSuspension.Deserialize(xmlReader);
                        break;
                    case "hazoutstandingticket":
                        XmlSerializer deserializeOustandingTickets = new XmlSerializer(new HazOutstandingMemoryHelper.Data().GetType());
                        myObject = (HazOutstandingMemoryHelper.Data)deserializeOustandingTickets.Deserialize(xmlReader);
                        break;
                    case "hazjobdetailcols":
                        XmlSerializer deserializeJobDetailCols = new XmlSerializer(new HazJobDetailsMemoryHelper.Data().GetType());
                        myObject = (HazJobDetailsMemoryHelper.Data)deserializeJobDetailCols.Deserialize(xmlReader);
                        break;
                    case "transactionsdisplay":
                        XmlSerializer deserializeTransDisplay = new XmlSerializer(new TransactionsDisplayConfig().GetType());
                        myObject = (TransactionsDisplayConfig)deserializeTransDisplay.Deserialize(xmlReader);
                        break;
                    case "CashSalesPart1":
                        XmlSerializer deserializeCashSalesPart1 = new XmlSerializer(new CashSalesPart1().GetType());
                        myObject = (CashSalesPart1)deserializeCashSalesPart1.Deserialize(xmlReader);
                        break;
                    case "CashSalesPart2":
                        XmlSerializer deserializeCashSalesPart2 = new XmlSerializer(new CashSalesPart2().GetType());
                        myObject = (CashSalesPart2)deserializeCashSalesPart2.Deserialize(xmlReader);
                        break;
                }
            }
            finally
            {
                xmlReader.Close();
                theObjReader.Close();
                theObjReader.Dispose();
            }
            return myObject;
        }
        #endregion
        #region DeSerializeXML

        /// <summary>
        /// The result is cast to T but returned as object, so callers must cast again; malformed
        /// XML throws from Deserialize.
        /// </summary>
        public static object DeSerializeXML<T>(string xmlOfAnObject)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(xmlOfAnObject))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
        #endregion


    }

}
