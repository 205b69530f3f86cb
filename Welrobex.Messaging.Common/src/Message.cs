/*
 * Holds one queued message as plain settable data: an id, creation and expiry times, a label, a
 * byte body and a length. IMessage.Id and IMessage.IdString both read and write the same Id
 * property, and the IMessage property returns the instance itself. Length is stored on its own and
 * is not derived from Body.
 */
using System;
using Welrobex.Messaging.Common;

namespace Welrobex.Messaging.Common
{
    public class Message : IMessage
    {
        #region IMessage Interface

        public IMessage IMessage
        {
            get
            {
                return this;
            }
        }

        public string Id { get; set; }

        string IMessage.Id
        {
            get
            {
                return Id;
            }
            set
            {
                Id = value;
            }
        }

        string IMessage.IdString
        {
            get
            {
                return Id;
            }
            set
            {
                Id = value;
            }
        }

        public DateTime? Created { get; set; }

        public DateTime? Expires { get; set; }

        public string Label { get; set; }

        public byte[] Body { get; set; }

        public long Length { get; set; }

        #endregion IMessage Interface

        #region Constructors

        public Message()
        {
            // The parameterless and label/body constructors stamp Created with local time. The
            // three-argument constructor keeps the value it is given, null included.
            Created = System.DateTime.Now;
        }

        public Message(string label, byte[] body)
        {
            Created = System.DateTime.Now;
            Label = label;
            Body = body;
        }

        public Message(DateTime? created, string label, byte[] body)
        {
            Created = created;
            Label = label;
            Body = body;
        }

        public virtual IMessage ShallowCopy()
        {
            // MemberwiseClone copies fields only, so the clone and the original share the same
            // Body array.
            return (IMessage)this.MemberwiseClone();
        }

        public Message(Message thisMessage)
        {
            Id = thisMessage.Id;
            Created = thisMessage.Created;
            Expires = thisMessage.Expires;
            Label = thisMessage.Label;
            // Body is assigned by reference, so this copy also shares its byte array with
            // thisMessage.
            Body = thisMessage.Body;
            Length = thisMessage.Length;
        }

        #endregion Constructors
    }
}
