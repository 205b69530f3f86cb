/*
 * Builds JavaScript that places a map push pin at a latitude and longitude, with a label text. The
 * overloads for Address, SkipOrder, Collection and MaterialOrder pull coordinates and address
 * fields from their source and feed the core AddMapPushPin. A null source yields an empty string.
 * The label is either the postcode or a caller template whose placeholders GenerateSearchString
 * fills in, and it is then JavaScript-string-encoded. The first three overloads wrap the call in a
 * script block defining MapLoaded, while the MaterialOrder overload emits a bare statement for use
 * inside other script.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class MappingHelper
    {
        public static String AddMapPushPinForMapLoaded(Address address, String searchString)
        {
            if (address != null)
                return AddMapPushPin(address.Latitude, address.Longitude, address.Name, address.Line1, address.Line2, address.Line3, address.Town, address.County, address.Postcode, searchString, true);
            else
                return "";
        }

        public static String AddMapPushPinForMapLoaded(SkipOrder order, String searchString)
        {
            // DeliveryAddressLine4 fills the town slot and DeliveryAddressCounty fills the county
            // slot.
            if (order != null)
                return AddMapPushPin(order.Latitude, order.Longitude, order.DeliveryAddressName, order.DeliveryAddressLine1,
                    order.DeliveryAddressLine2, order.DeliveryAddressLine3, order.DeliveryAddressLine4, order.DeliveryAddressCounty, order.DeliveryAddressPostcode, searchString, true);
            else
                return "";
        }

        public static String AddMapPushPinForMapLoaded(Collection coll, String searchString)
        {
            if (coll != null && coll.Address != null)
            {
                return AddMapPushPin(coll.Latitude, coll.Longitude, coll.Address.Name, coll.Address.Line1, coll.Address.Line2,
                coll.Address.Line3, coll.Address.Town, coll.Address.County, coll.Address.Postcode, searchString, true);
            }
            else if (coll != null)
                return AddMapPushPin(coll.Latitude, coll.Longitude, "", "", "", "", "", "", "", searchString, true);
            else
                return "";
        }

        public static String AddMapPushPin(MaterialOrder order, String searchString)
        {
            if (order != null)
                return AddMapPushPin(order.Latitude, order.Longitude, order.DeliveryAddressName, order.DeliveryAddressLine1,
                    order.DeliveryAddressLine2, order.DeliveryAddressLine3, order.DeliveryAddressLine4, order.DeliveryAddressCounty, order.DeliveryAddressPostcode, searchString,false);
            else
                return "";
        }

        public static String AddMapPushPin(decimal? latitude, decimal? longitude, string addressName, string line1, string line2, string line3, string town, string county, string postcode, string searchString, bool forMapLoaded)
        {
            StringBuilder sb = new StringBuilder();
            string search = searchString;

            if (!String.IsNullOrEmpty(search))
            {
                search = GenerateSearchString(addressName, line1, line2, line3, town, county, postcode, searchString);
            }
            else
            {
                // With no template, the pin label is just the postcode.
                search = postcode;
            }

            // This escapes quotes and backslashes, so the label cannot break out of the
            // single-quoted literal built below.
            search = HttpUtility.JavaScriptStringEncode(search);
            
            if (forMapLoaded)
            {
                sb.AppendLine("<script type=\"text/javascript\">");
                // Nullable decimals concatenate as an empty string when null. For example,
                // latitude 51.5, longitude -0.12 and label X give AddPushPin('51.5', '-0.12',
                // 'X').
                sb.AppendLine("function MapLoaded() { mapInterface.AddPushPin('" + latitude + "', '" + longitude + "', '" + search + "'); }");
                sb.AppendLine("</script>");
            }
            else
            {
                sb.AppendLine("mapInterface.AddPushPin('" + latitude + "', '" + longitude + "', '" + search + "');");
            }
            return sb.ToString();
        }

        public static string GenerateSearchString(string addressName, string line1, string line2, string line3, string town, string county, string postcode, string searchString)
        {
            string search = searchString;
            // AddMapPushPin calls this only when the template is non-empty. A null replacement
            // value simply removes that placeholder. For example, the template "@town @postcode"
            // with town T and postcode P becomes "T P".
            search = search.Replace("@name", addressName);
            search = search.Replace("@line1", line1);
            search = search.Replace("@line2", line2);
            search = search.Replace("@line3", line3);
            search = search.Replace("@town", town);
            search = search.Replace("@county", county);
            search = search.Replace("@postcode", postcode);
            return search;
        }

    }
}
