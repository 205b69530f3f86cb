/*
 * Carries the result of a consignment note operation: a success flag, a message, and the note's
 * number and optional id.
 */
namespace FenbeNia.Modules.Haz
{
    public class HazConsignmentNoteOut
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public string ConsignmentNoteNumber { get; set; }
        public int? ConsignmentNoteId { get; set; }
    }
}
