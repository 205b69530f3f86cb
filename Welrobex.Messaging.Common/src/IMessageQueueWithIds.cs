/*
 * Internal contract that adds peeking and dequeuing by id, both returning the concrete Message. It
 * redeclares DiscardById with new, so the new member hides the one on IMessageQueue.
 */
namespace Welrobex.Messaging.Common
{
    using System;
    using System.Collections;

    internal interface IMessageQueueWithIds : IMessageQueue, IEnumerable, IDisposable
    {
        Message                 PeekById(string messageId);
        Message                 DequeueById(string messageId);
        new void                DiscardById(string messageId);
    }//End of the interface definition
}//End of the project namespace
