using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Geocoding;
using Newtonsoft.Json.Linq;
using Zalronia.Core;

namespace FenbeNia
{
    /// <summary>
    /// Finds the position of an address through the geocoding service the settings name
    /// (geocodeurl, geocodetype, mapkey, mapsearchcountry). A failed lookup gives null, so callers
    /// keep the position they had.
    /// </summary>
    public class GeocodeHelper
    {
        /// <summary>
        /// Reads the geocodetype setting: a member name (any case) or its number. Empty or unknown
        /// text gives Bing.
        /// </summary>
        public static GeocodeType GetType(string value)
        {
            GeocodeType type;
            if (!string.IsNullOrWhiteSpace(value) && Enum.TryParse(value.Trim(), true, out type) && Enum.IsDefined(typeof(GeocodeType), type))
            {
                return type;
            }
            return GeocodeType.Bing;
        }

        /// <summary>
        /// Asks the service at url for the address's position. The address lines go in as one
        /// query with the postcode; with no url or no address text there is no lookup.
        /// </summary>
        public static Geocode GetPositionFromAddress(string url, string name, string line1, string line2, string line3, string line4, string postcode, string region, string country, GeocodeType type, string key)
        {
            string query = string.Join(", ", new[] { line1, line2, line3, line4, region, postcode }.Where(a => !string.IsNullOrWhiteSpace(a)).Select(a => a.Trim()));
            if (string.IsNullOrWhiteSpace(url) || string.IsNullOrWhiteSpace(query))
            {
                return null;
            }

            try
            {
                StringBuilder request = new StringBuilder(url.Trim());
                request.Append(url.Contains("?") ? "&" : "?");
                request.Append("q=").Append(HttpUtility.UrlEncode(query));
                if (!string.IsNullOrWhiteSpace(postcode))
                {
                    request.Append("&postalCode=").Append(HttpUtility.UrlEncode(postcode.Trim()));
                }
                if (!string.IsNullOrWhiteSpace(country))
                {
                    request.Append("&countryRegion=").Append(HttpUtility.UrlEncode(country.Trim()));
                }
                request.Append("&maxResults=1");
                if (!string.IsNullOrWhiteSpace(key))
                {
                    request.Append("&key=").Append(HttpUtility.UrlEncode(key.Trim()));
                }

                string response;
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    response = client.DownloadString(request.ToString());
                }

                return ReadPosition(JToken.Parse(response), type);
            }
            catch (Exception)
            {
                return null;
            }
        }

        // Bing's Locations answer holds resourceSets[].resources[].point.coordinates [lat, long];
        // a SatNav service answers with latitude/longitude fields.
        private static Geocode ReadPosition(JToken response, GeocodeType type)
        {
            if (type == GeocodeType.Bing)
            {
                JToken coordinates = response.SelectToken("resourceSets[0].resources[0].point.coordinates");
                if (coordinates != null && coordinates.Count() >= 2)
                {
                    return new Geocode((double)coordinates[0], (double)coordinates[1]);
                }
                return null;
            }

            JToken result = response.Type == JTokenType.Array ? response.FirstOrDefault() : response;
            if (result != null && result["result"] != null)
            {
                result = result["result"].Type == JTokenType.Array ? result["result"].FirstOrDefault() : result["result"];
            }
            double latitude, longitude;
            if (result != null && result["latitude"] != null && result["longitude"] != null
                && double.TryParse(result["latitude"].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                && double.TryParse(result["longitude"].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
            {
                return new Geocode(latitude, longitude);
            }
            return null;
        }
    }

    /// <summary>
    /// Distances between two places for the map screens.
    /// </summary>
    public class BingGeocoder
    {
        /// <summary>
        /// The distance in whole miles between the two places. A place without a position is
        /// looked up by its postcode first; where either stays unknown the text is empty.
        /// </summary>
        public static string GetRoundDistance(string fromPostcode, double? fromLatitude, double? fromLongitude, string toPostcode, double? toLatitude, double? toLongitude, GeocodeType type, string url, string key, string country)
        {
            Geocode from = GetPosition(fromPostcode, fromLatitude, fromLongitude, type, url, key, country);
            Geocode to = GetPosition(toPostcode, toLatitude, toLongitude, type, url, key, country);
            if (from == null || to == null)
            {
                return "";
            }

            int meters = GeographyHelper.CalculateDistance(from.Latitude, from.Longitude, to.Latitude, to.Longitude);
            return Math.Round(meters / 1609.344).ToString(CultureInfo.InvariantCulture);
        }

        private static Geocode GetPosition(string postcode, double? latitude, double? longitude, GeocodeType type, string url, string key, string country)
        {
            if (latitude != null && longitude != null && (latitude != 0 || longitude != 0))
            {
                return new Geocode(latitude.Value, longitude.Value);
            }
            if (string.IsNullOrWhiteSpace(postcode))
            {
                return null;
            }
            return GeocodeHelper.GetPositionFromAddress(url, "", "", "", "", "", postcode, "", country, type, key);
        }
    }
}
