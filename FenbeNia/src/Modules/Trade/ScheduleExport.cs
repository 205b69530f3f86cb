/*
 * Describes the row shape of a schedule export. There is one row per scheduled item, with its
 * round template, schedule day and week, address, product, waste type, sequence, notes, time slot
 * and quantity. Account and contract details sit in two nested groups.
 */
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Trade
{
    public class ScheduleExport
    {
        private class ScheduleExportData
        {
            public string RoundTemplateDescription;
            public int? ScheduleDayNumber;
            public int? ScheduleWeekNumber;
            public int? AddressId;
            public string AddressName;
            public string AddressLine1;
            public string AddressLine2;
            public string AddressPostcode;
            public string ProductCode;
            public string WasteTypeCode;
            public int? SequenceNo;
            public string BinNotes;
            public int? TimeSlotId { get; set; }
            /// <summary>
            /// Qty is a plain int, while most of the numeric fields are nullable.
            /// </summary>
            public int Qty;

            public AccountInfoData AccountInfo;
            public ContractInfoData ContractInfo;
        }

        private class AccountInfoData
        {
            public int? AccountId;
            public string AccountNo;
            public string AccountName;
            /// <summary>
            /// AccountOnStop is a plain bool, so every row carries a true or false value here.
            /// </summary>
            public bool AccountOnStop;
        }

        private class ContractInfoData
        {
            public string ManualContractRef;
            public string UnitOfSaleCode;
            public string ContractNo;
            public string Frequency { get; set; }
            /// <summary>
            /// VisitsPerFrequency is read together with Frequency.
            /// </summary>
            public int VisitsPerFrequency { get; set; }
        }
    }
}
