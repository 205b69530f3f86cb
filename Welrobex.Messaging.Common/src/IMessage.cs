/*
 * Defines a message that does not depend on any one queue: ids, creation and expiry times, a
 * label, a byte body with its length, and a shallow copy.
 */
namespace Welrobex.Messaging.Common
{
    using System;


    /// <summary>
    /// summary description for IMessage
    /// </summary>
    public interface IMessage
    {
        IMessage    IMessage { get; }

        string      Id { get; set; }
        string      IdString { get; set; }

        DateTime?   Created { get; set; }
        DateTime?   Expires { get; set; }

        string      Label { get; set; }
        byte[]      Body { get; set; }

        /// <summary>
        /// Length can be set apart from Body, so this interface alone does not keep the two equal.
        /// </summary>
        long        Length { get; set; }

        IMessage    ShallowCopy();
    }
}
