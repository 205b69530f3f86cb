/*
 * Renders an object as text, one "Name=Value" line per property reported by TypeDescriptor, using
 * each value's string form; a null value yields a bare "Name=" line.
 */
using System.ComponentModel;
using System.Text;

namespace Zalronia.MobileMessageServer
{
    public class ObjectDumper
    {
        public static string GetObjectAsString(object o)
        {
            StringBuilder sb = new StringBuilder();
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(o);
            foreach (PropertyDescriptor pd in pdc)
            {
                string name = pd.Name;
                object value = pd.GetValue(o);
                sb.Append(name);
                sb.Append("=");
                sb.Append(value);
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
