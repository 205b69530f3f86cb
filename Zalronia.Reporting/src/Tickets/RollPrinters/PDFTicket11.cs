namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// TellaLio's roll-printer ticket. No layout of its own is held, so it prints as PDFTicket31,
    /// the roll-printer ticket that TicketReportHelper chooses beside it.
    /// </summary>
    public class PDFTicket11 : PDFTicket31
    {
        public PDFTicket11(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
            : base(paddingLeft, paddingTop, paddingRight, paddingBottom, closeWriterOpen, ticketHeight)
        {
        }
    }
}
