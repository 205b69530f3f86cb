/*
 * Picks an action name from a value of the form "action:name", otherwise from the event command,
 * lower-cased; returns an empty string when neither gives one.
 */
using Zalronia.Core;
using System.Linq;

namespace FenbeNia
{
    public class MvcControllerHelper
    {
        public static string ExtractAction(string value, string eventCommand)
        {
            if (string.IsNullOrEmpty(value) && string.IsNullOrEmpty(eventCommand))
                return "";

            if (!string.IsNullOrEmpty(value))
            {
                // For example " Action:Save " becomes ["action","save"] and returns "save".
                var parameters = value.Trim().ToLower().Split(':');
                if (parameters.Count() >= 2 && parameters[0] == "action")
                {
                    return parameters[1];
                }
            }

            if (!string.IsNullOrEmpty(eventCommand))
            {
                return eventCommand.ToLower();
            }

            return "";
        }
    }
}
