/*
 * Builds a batch book code by concatenating selected mix parameters in the order a configurable
 * mask lists them. The mask comes from the "rmcbatchbookgeneratorstring" setting, with a fixed
 * default when that setting is empty. The mask is split on '@', and each recognised field name
 * appends the matching property of the supplied parameters.
 */
using System;
using Zalronia.DataBase;

namespace FenbeNia.Modules.RMC
{
    public class RMCBatchBookGeneratorHelper
    {
        public class ModelParamaters
        {
            public string AggregateType { get; set; }
            public string AggregateSize { get; set; }
            public string MixType { get; set; }
            public string CementType { get; set; }
            public string Admix { get; set; }
            public string Slump { get; set; }
        }

        public static string GenerateCode(ModelParamaters values, ZalroniaDataContext dc)
        {
            string result = "";

            string mask = SettingsHelper.LoadSetting("rmcbatchbookgeneratorstring", dc);

            if (string.IsNullOrEmpty(mask))
            {
                // The default mask leaves out Slump, so Slump only appears when the stored setting
                // names it.
                mask = "@AggregateSize@AggregateType@MixType@CementType@Admix";
            }

            string[] splitItems = mask.Split(new char[] { '@' });

            foreach (string splitItem in splitItems)
            {
                // Empty pieces come from the leading '@' or from doubled '@@'.
                if (!string.IsNullOrEmpty(splitItem))
                {
                    switch (splitItem.ToLower())
                    {
                        case "aggregatesize":
                            result += values.AggregateSize;
                            break;
                        case "aggregatetype":
                            result += values.AggregateType;
                            break;
                        case "mixtype":
                            result += values.MixType;
                            break;
                        case "cementtype":
                            result += values.CementType;
                            break;
                        case "admix":
                            result += values.Admix;
                            break;
                        case "slump":
                            result += values.Slump;
                            break;
                        default:
                            break;
                    }
                }
            }

            return result;
        }
    }
}
