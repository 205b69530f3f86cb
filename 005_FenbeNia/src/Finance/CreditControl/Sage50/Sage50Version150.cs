using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public partial class Sage50Version150 : Sage50Core
    {

        public static void Disconnect(SageDataObject150.WorkSpace oWS)
        {
            LogHelper.LogEventTo4Net("Disconnecting to Sage 50 ");
            // Disconnect errors are logged and swallowed, so callers always carry on and the final
            // log line is always written.
            try
            {

                oWS.Disconnect();
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net("Error Disconnections from Sage 50 " + ex.Message);
            }
            LogHelper.LogEventTo4Net("Diconnected to Sage 50 ");
        }

        /// <summary>
        /// Sets a named field on any package data object, found at run time by reading its "Fields"
        /// property, so the object's static type doesn't matter. It throws if the object has no
        /// such property or the field name is unknown.
        /// </summary>
        public static void Write(Object oObject, String fname, object value)
        {
            object paramName = fname;

            ((SageDataObject150.Fields)oObject.GetType().InvokeMember(
                "Fields",
                BindingFlags.GetProperty,
                null,
                oObject,
                null
            )).Item(ref paramName).Value = value;
        }

        public static object Read(Object oObject, String fname)
        {
            // Item takes its key by ref as an object, so the name is boxed into a local first.
            object paramName = fname;
            return ((SageDataObject150.Fields)oObject.GetType().InvokeMember(
                "Fields",
                BindingFlags.GetProperty,
                null,
                oObject,
                null
            )).Item(ref paramName).Value;
        }
    }

}
