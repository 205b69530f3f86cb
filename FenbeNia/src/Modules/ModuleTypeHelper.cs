/*
 * Maps a free-text module name to a Zalronia.Core.ModuleType, ignoring case; null, empty or
 * unrecognised text all give Skip.
 */
using Zalronia.DataBase;

namespace FenbeNia.Modules
{
public class ModuleTypeHelper
{


    public static Zalronia.Core.ModuleType Convert(string type)
    {
        if (string.IsNullOrEmpty(type))
        {
            return Zalronia.Core.ModuleType.Skip;
        }
        else
        {
            // The lower-cased text must exactly match one of the five names below, so "RMC" and
            // "rmc" both give RMC, while " rmc" with a space does not match and falls to Skip.
            switch (type.ToLower())
            {
                case "skip":
                    return Zalronia.Core.ModuleType.Skip;
                case "material":
                    return Zalronia.Core.ModuleType.Material;
                case "rmc":
                    return Zalronia.Core.ModuleType.RMC;
                case "trade":
                    return Zalronia.Core.ModuleType.Trade;
                case "haz":
                    return Zalronia.Core.ModuleType.HAZ;
                default:
                    return Zalronia.Core.ModuleType.Skip;
            }
        }
    }
   }
}
