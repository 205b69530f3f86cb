/*
 * Wraps a string in a script tag that adds it via RememberUrls.AddUrl once the page is ready.
 */
using System.Web;

namespace FenbeNia {
    public class RememberUrlHelper {

        public static string BuildCustomOutput( string output ) {
            // Doubled braces are literal braces in string.Format, and encoding stops quotes in
            // output from ending the JavaScript literal.
            return string.Format("<script>$().ready(function () {{RememberUrls.AddUrl('{0}','');}});</script>", HttpUtility.JavaScriptStringEncode(output));
        }
    }
}
