/*
 * Lists status codes by single-letter names with readable text in StringValue; names are
 * case-sensitive, so A and a are separate members.
 */
namespace Zalronia.Core.Modules.RMC.BatchPlant.CommandSeries
{
    public enum StatusCode
    {
        /// <summary>
        /// Values follow position: A is zero, a is one, B is two, b is three and C is four.
        /// </summary>
        [StringValue("All ok")]
        A,
        [StringValue("All ok, data ready to retrieve")]
        a,
        [StringValue("Format/Syntax error")]
        B,
        /// <summary>
        /// It has the same text as B, so only the case of the letter tells them apart.
        /// </summary>
        [StringValue("Format/Syntax error")]
        b,
        [StringValue("Product Code mismatch ")]
        C,
        [StringValue("BCC buffer full")]
        D,
        [StringValue("Message too long")]
        F,
        [StringValue("Ticket # already on queue")]
        H,
        [StringValue("Batching in progress")]
        I,
        [StringValue("Ticket not available")]
        J,
        [StringValue("Mix Design error")]
        M,
        [StringValue("Plant not read")]
        N,
        [StringValue("Block mismatch")]
        P,
        [StringValue("Receive error")]
        R,
        [StringValue("Time-out")]
        T
    }
}
