/*
 * Calls a parameterless Add member on any object by reflection at run time and returns its result.
 */
using System.Reflection;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public partial class Sage50Core
    {
        public static object Add (object oObject)
        {
            return oObject.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, oObject, null);
        }
    }
}
