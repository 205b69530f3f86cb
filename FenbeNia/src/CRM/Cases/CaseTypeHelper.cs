/*
 * Maps case types to and from the labels shown to users, and builds a list of every type with its
 * label and numeric id for a picker. The eight named types get spaced labels. Any other value
 * falls back to its enum name, which ConvertStringToType turns back into the value through
 * Enum.Parse, so labels from either converter can be parsed again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core.CRM;

namespace FenbeNia.CRM.Cases
{
    public class CaseTypeHelper
    {

        /// <summary>
        /// Returns the label for a type. Any value without a case comes back from ToString,
        /// including an integer cast to the enum that has no name, so an undefined value 99 gives
        /// the text "99".
        /// </summary>
        public static string ConvertTypeToString(Case.Types type)
        {
            switch (type)
            {
                case Case.Types.SkipOrder:
                    return "Skip Order";

                case Case.Types.SkipJob:
                    return "Skip Job";

                case Case.Types.WeighbridgeJob:
                    return "Weighbridge Job";

                case Case.Types.MaterialOrder:
                    return "Material Order";

                case Case.Types.MaterialJob:
                    return "Material Job";

                case Case.Types.TradeContract:
                    // ConvertStringToType accepts this exact label as well as the spelling used by
                    // GetCaseTypes, so both map back to TradeContract.
                    return "Trade Conrtact";

                case Case.Types.CreditRefund:
                    return "Credit Refund";

                case Case.Types.DutyOfCare:
                    return "Duty Of Care";

                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. For example, "skip order" misses every labelled
        /// case and reaches Enum.Parse, which is also case-sensitive by default and throws
        /// ArgumentException for a name it does not know.
        /// </summary>
        public static Case.Types ConvertStringToType(string type)
        {
            switch (type)
            {
                case "Skip Order":
                    return Case.Types.SkipOrder;

                case "Skip Job":
                    return Case.Types.SkipJob;

                case "Weighbridge Job":
                    return Case.Types.WeighbridgeJob;

                case "Material Order":
                    return Case.Types.MaterialOrder;

                case "Material Job":
                    return Case.Types.MaterialJob;

                case "Trade Conrtact":
                case "Trade Contract":
                    return Case.Types.TradeContract;

                case "Credit Refund":
                    return Case.Types.CreditRefund;

                case "Duty Of Care":
                    return Case.Types.DutyOfCare;

                default:
                    // Null and empty input give RequireText instead of an exception. Any other
                    // text must be an enum member name or a number, since Enum.Parse also accepts
                    // numeric strings such as "3".
                    if (!string.IsNullOrEmpty(type))
                    {
                        return (Case.Types)Enum.Parse(typeof(Case.Types), type);
                    }
                    return Case.Types.RequireText;
            }
        }

        /// <summary>
        /// Builds one SelectedCaseType per value from Enum.GetValues, in the order that method
        /// returns them, with Selected left false. The labels match ConvertTypeToString's apart
        /// from TradeContract, so a label change has to be made in both switches.
        /// </summary>
        public static List<SelectedCaseType> GetCaseTypes()
        {
            List<Case.Types> types = Enum.GetValues(typeof(Case.Types)).Cast<Case.Types>().ToList();

            List<CaseTypeHelper.SelectedCaseType> newTypes = new List<SelectedCaseType>();

            foreach (Case.Types type in types)
            {
                switch (type)
                {
                    case Case.Types.SkipOrder:
                        newTypes.Add(new SelectedCaseType()
                        {
                            Name = "Skip Order",
                            TypeId = (int)type
                        });
                        break;
                    case Case.Types.SkipJob:
                        newTypes.Add(new SelectedCaseType()
                        {
                            Name = "Skip Job",
                            TypeId = (int)type
                        });
                        break;
                    case Case.Types.WeighbridgeJob:
                        newTypes.Add(new SelectedCaseType()
                        {
                            Name = "Weighbridge Job",
                            TypeId = (int)type
                        });
                        break;
                    case Case.Types.MaterialOrder:
                        newTypes.Add(new SelectedCaseType()
                        {
                            Name = "Material Order",
                            TypeId = (int)type
                        });
                        break;
                    case Case.Types.MaterialJob:
                        newTypes.Add(new SelectedCaseType()
                        {
                            Name = "Material Job",
                            TypeId = (int)type
                        });
                        break;
                    case Case.Types.TradeContract:
                        newTypes.Add(new SelectedCaseType()
                        {
                            Name = "Trade Contract",
                            TypeId = (int)type
                        });
                        break;
                    case Case.Types.CreditRefund:
                        newTypes.Add(new SelectedCaseType()
                        {
                            Name = "Credit Refund",
                            TypeId = (int)type
                        });
                        break;
                    case Case.Types.DutyOfCare:
                        newTypes.Add(new SelectedCaseType()
                        {
                            Name = "Duty Of Care",
                            TypeId = (int)type
                        });
                        break;
                    // Values without their own label use the enum name, the same fallback as
                    // ConvertTypeToString.
                    default:
                        newTypes.Add(new SelectedCaseType()
                        {
                            Name = type.ToString(),
                            TypeId = (int)type
                        });
                        break;
                }
            }

            return newTypes;
        }

        /// <summary>
        /// Row for a type picker. TypeId holds the enum value as an int, so it can be cast back to
        /// Case.Types, and Selected is never set here and starts false.
        /// </summary>
        public class SelectedCaseType
        {
            public int TypeId { get; set; }
            public string Name { get; set; }
            public bool Selected { get; set; }
        }
    }
}
