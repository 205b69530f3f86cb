/*
 * Shows one recorded bulk suspension run, turning its stored parameter text into display values.
 * On first read, Params deserialises ParamString through SerializationHelper, with
 * "suspensionruntracker" as the second argument, and caches the result in _params.
 * SuspensionLevel, Filters, StartDate, EndDate, Reason and Notes all read through Params and
 * return empty strings when it is null. The cache is filled only while empty, so changing
 * ParamString after a non-null Params has been read does not change what these getters return.
 */
using System;
using System.Collections.Generic;
using Zalronia.Core;

namespace FenbeNia.Models.Modules.Trade.Suspensions
{
    public class SuspensionBulkCreateRunTracker
    {
        public int RunTrackerId { get; set; }
        public string Created { get; set; }
        public string CreatedBy { get; set; }
        public int ItemCount { get; set; }
        public string ParamString { get; set; }
        SuspensionBulkCreateParams _params { get; set; }
        public SuspensionBulkCreateParams Params
        {
            get
            {
                if (_params == null)
                {
                    // A null result leaves _params null, so each later read deserialises again.
                    // The cast throws InvalidCastException if a non-null object of another type
                    // comes back.
                    _params = (SuspensionBulkCreateParams)SerializationHelper.DeSerializeAnObject(ParamString, "suspensionruntracker");
                }
                return _params;
            }
        }
        public string SuspensionLevel
        {
            get
            {
                if (Params != null)
                {
                    // Maps the stored level code to a label, e.g. "contract-item" gives "Contract
                    // Item". Any other code, or one in a different case, falls to the empty
                    // string. SuspensionDetails is read whenever Params is non-null, so it must be
                    // set too.
                    switch (Params.SuspensionDetails.SelectedSuspensionLevel)
                    {
                        case "account":
                            return "Account";
                        case "address":
                            return "Address";
                        case "contract":
                            return "Contract";
                        case "contract-item":
                            return "Contract Item";
                    }
                }

                return "";
            }
        }
        public string Filters
        {
            get
            {
                List<string> distrib = new List<string>();

                if (Params != null)
                {
                    // Builds one line per filter, "TypeDisplayName: Values", joined with
                    // Environment.NewLine. For "contract-invoice-type", each comma-separated value
                    // is converted with ToNullInt32, and entries it gives no value for are
                    // dropped. The rest are cast to Invoice.FrequencyType and written by member
                    // name, or as the number when no member matches.
                    foreach (SuspensionBulkCreateFilter item in Params.Filters)
                    {
                        if (item.Type == "contract-invoice-type")
                        {
                            List<string> values = new List<string>();

                            string[] arValues = item.Values.Split(',');

                            foreach (var value in arValues)
                            {
                                int? val = value.ToNullInt32();
                                if (val.HasValue)
                                {
                                    values.Add(Convert.ToString((Zalronia.Core.Invoice.FrequencyType)val.Value));
                                }
                            }

                            distrib.Add(item.TypeDisplayName + ": " + string.Join(", ", values));
                        }
                        else
                        {
                            distrib.Add(item.TypeDisplayName + ": " + item.Values);
                        }
                    }
                }

                return string.Join(Environment.NewLine, distrib);
            }
        }
        public string StartDate
        {
            get
            {
                if (Params != null)
                {
                    return Params.SuspensionDetails.StartDate;
                }
                return "";
            }
        }
        public string EndDate
        {
            get
            {
                if (Params != null)
                {
                    return Params.SuspensionDetails.EndDate;
                }
                return "";
            }
        }
        public string Reason
        {
            get
            {
                if (Params != null)
                {
                    return Params.SuspensionDetails.Reason;
                }
                return "";
            }
        }
        public string Notes
        {
            get
            {
                if (Params != null)
                {
                    return Params.SuspensionDetails.Notes;
                }
                return "";
            }
        }
    }
}
