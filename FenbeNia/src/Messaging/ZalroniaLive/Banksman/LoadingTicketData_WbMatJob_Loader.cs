/*
 * Builds a LoadingTicketData from separately set material-job and weighbridge-job fields. Callers
 * set the raw properties first, then read Get_LoadingTicketData, which derives
 * CompletionTimestamp, TimeOnSite and LoadingItems before returning a new LoadingTicketData.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    public class LoadingTicketData_WbMatJob_Loader : LoadingTicketData
    {
        public LoadingTicketData_WbMatJob_Loader()
        {

        }

        #region LoadingCompletionTimestamp
        public DateTime? MatJob_LoadingCompletionTimestamp { get; set; }
        public DateTime? MatJob_TimeOnRouteToDeliver { get; set; }
        public DateTime? WbJob_LoadingCompletionTimestamp { get; set; }
        public string WbJob_TimeOffSite { get; set; }

        /// <summary>
        /// Takes the first value present, in order: material-job loading completion,
        /// weighbridge-job loading completion, then material-job time on route to deliver.
        /// </summary>
        private void SetCompletionTimestamp()
        {
            if (MatJob_LoadingCompletionTimestamp.HasValue)
            {
                this.CompletionTimestamp = DateHelper.GetDateAsSQLFormattedString(MatJob_LoadingCompletionTimestamp.Value);
            }
            else if (WbJob_LoadingCompletionTimestamp.HasValue)
            {
                this.CompletionTimestamp = DateHelper.GetDateAsSQLFormattedString(WbJob_LoadingCompletionTimestamp.Value);
            }
            // use time material left the depot rather than a total blank. not ideal though since it leaves consumer clueless that material
            // has also been loaded.
            else if (MatJob_TimeOnRouteToDeliver.HasValue)
            {
                this.CompletionTimestamp = DateHelper.GetDateAsSQLFormattedString(MatJob_TimeOnRouteToDeliver.Value);
            }
            else
                this.CompletionTimestamp = "";
        }
        #endregion

        #region TimeOnSite
        public DateTime? MatJob_TimeOnCollectSite { get; set; }
        public string WbJob_TimeOnSite { get; set; }

        private void SetTimeOnSite()
        {
            // The material-job collect-site time wins; otherwise the weighbridge string is passed
            // through the string-based formatter.
            this.TimeOnSite = MatJob_TimeOnCollectSite.HasValue ? DateHelper.GetDateAsSQLFormattedString(MatJob_TimeOnCollectSite.Value) : DateHelper.GetDateStringAsSqlFormattedString(WbJob_TimeOnSite);
        }
        #endregion

        #region LoadingItems
        /// <summary>
        /// Replace LoadingItems before return.
        /// It is a property of LoadingTicketData type. 
        /// </summary>
        public List<LoadingItemData> SoonToBe_LoadingItems { get; set; }

        #endregion

        /// <summary>
        /// Return after setting LoadingTicketData property values.
        /// </summary>
        public LoadingTicketData Get_LoadingTicketData
        {
            get
            {
                // Reading this property mutates base fields, so every read recomputes them from
                // the current raw values.
                SetCompletionTimestamp();
                SetTimeOnSite();
                // A null list leaves any LoadingItems already on the base object unchanged.
                if (SoonToBe_LoadingItems != null)
                    this.LoadingItems = SoonToBe_LoadingItems;
                // Returns a new base-typed object built from this instance rather than the loader
                // itself.
                return new LoadingTicketData(this);
            }
        }
    }
}
