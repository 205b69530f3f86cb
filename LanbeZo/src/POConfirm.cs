/*
 * Records one confirmation response: the user name, the chosen option, notes and an optional
 * response date, keyed by two long ids.
 */
using System;

namespace LanbeZo
{
    public class POConfirm
    {
        public POConfirm()
        {
        }
        
        public long POConfirmationId { get; set; }
        public long ZalroniaId { get; set; }
        public string UserName { get; set; }
        public string Notes { get; set; }
        public DateTime? DateResponded { get; set; }
        public string ResponseOption { get; set; }
    }
}
