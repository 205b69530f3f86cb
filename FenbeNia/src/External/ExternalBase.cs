using System;
using System.Collections.Generic;
using Zalronia.Core.External;
using ExternalMsgDirection = Zalronia.Core.External.TrafficDirection;
using Zalronia.DataBase;

namespace FenbeNia.External
{
    /// <summary>
    /// Base of the helpers that exchange records with outside systems (web portal, handhelds,
    /// Zalronia Live tables). A record is built as an ExchangeItem of name/value pairs and queued
    /// as an outbound ExternalMsg, one ExternalMsgItem per pair, for the sync service to deliver.
    /// </summary>
    public class ExternalBase
    {
        /// <summary>
        /// One field of an exchanged record. Values travel as text; images and signatures as
        /// bytes in ImageDataField.
        /// </summary>
        public class ExchangeRecordItem
        {
            public string Name { get; set; }
            public string Value { get; set; }
            public byte[] ImageDataField { get; set; }
        }

        /// <summary>
        /// Header of an exchanged record: the record id, the table it belongs to, what to do
        /// with it, and its fields.
        /// </summary>
        public class ExchangeItem
        {
            public ExchangeItem()
            {
                Items = new List<ExchangeRecordItem>();
            }

            public long Id { get; set; }
            public string Table { get; set; }
            public DataType Type { get; set; }
            public List<ExchangeRecordItem> Items { get; set; }
        }

        public static ExchangeItem CreateHeaderSection(long id, string table, DataType type)
        {
            return new ExchangeItem { Id = id, Table = table, Type = type };
        }

        public static void SaveToQue(TargetType target, ExchangeItem item, string identifier, string user, ZalroniaDataContext dc)
        {
            SaveToQue(target, item, identifier, null, user, dc);
        }

        /// <summary>
        /// Queues the record as an outbound message for the target; application names the
        /// receiving application where the target serves several. The message is saved at once.
        /// </summary>
        public static void SaveToQue(TargetType target, ExchangeItem item, string identifier, string application, string user, ZalroniaDataContext dc)
        {
            var msg = new ExternalMsg
            {
                Table = item.Table,
                Identifier = identifier,
                Type = (byte)item.Type,
                TargetType = (byte)target,
                MsgDirection = (byte)ExternalMsgDirection.Outbound,
                Application = application,
                Created = DateTime.Now,
                CreatedBy = user,
                Deleted = false
            };

            foreach (ExchangeRecordItem recordItem in item.Items)
            {
                msg.ExternalMsgItems.Add(new ExternalMsgItem { Key = recordItem.Name, Value = recordItem.Value, ImageData = recordItem.ImageDataField });
            }

            dc.ExternalMsgs.InsertOnSubmit(msg);
            dc.SubmitChanges();
        }
    }
}
