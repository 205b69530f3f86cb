/*
 * Turns a loader's nullable timestamps into the base ticket's SQL-formatted string fields. Reading
 * Get_LoadingTicketData fills those fields, then passes this object to a new LoadingTicketData.
 */
using System;


namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    public class LoadingTicketData_MatJob_Loader : LoadingTicketData
    {
        internal LoadingTicketData_MatJob_Loader() { }

        public DateTime? MatJob_LoadingCompletionTimestamp { get; set; }
        public DateTime? MatJob_TimeOnRouteToDeliver { get; set; }

        private void SetCompletionTimestamp()
        {
            // Loading completion wins; time on route to deliver is the fallback; with neither set
            // the field becomes an empty string.
            this.CompletionTimestamp = this.MatJob_LoadingCompletionTimestamp.HasValue ?
                DateHelper.GetDateAsSQLFormattedString(this.MatJob_LoadingCompletionTimestamp.Value) : this.MatJob_TimeOnRouteToDeliver.HasValue ?
                    DateHelper.GetDateAsSQLFormattedString(this.MatJob_TimeOnRouteToDeliver.Value) : "";
        }

        public DateTime? MatJob_TimeOnCollectSite { get; set; }

        private void SetTimeOnSite()
        {
            // Unlike CompletionTimestamp, a missing value here gives null, not an empty string.
            this.TimeOnSite = this.MatJob_TimeOnCollectSite.HasValue ? 
              DateHelper.GetDateAsSQLFormattedString(this.MatJob_TimeOnCollectSite.Value) : null;
        }

        public LoadingTicketData Get_LoadingTicketData
        {
            get
            {
                // Both setters run first so the new ticket sees current values.
                this.SetCompletionTimestamp();
                this.SetTimeOnSite();
                return new LoadingTicketData(this);
            }
        }

    }
}
