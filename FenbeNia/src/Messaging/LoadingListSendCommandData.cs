/*
 * Holds a weighbridge job and a material job, the latter set directly or reached through the
 * weighbridge job, and decides from their outbound locations whether a loading-list command should
 * be sent and which log type it falls under. Assigning wbj keeps wbjId in step, matJobId falls
 * back to the weighbridge job's MaterialJobId, and matJob loads lazily through wbj when it has not
 * been set. Reading SendTheCommand writes the two outbound location id fields as a side effect,
 * and SetMatJobId can fill the same fields from a data-context lookup. LoadingListType is worked
 * out from SendTheCommand on every read, so it follows whatever jobs are assigned at that moment.
 */
using System.Net.Http;
using Zalronia.DataBase;
using System.Web.Mvc;
using FenbeNia.Messaging.ZalroniaLive;
using Zalronia.Core;
using Zalronia.Core.External;
using Zalronia.Core.Modules.Weighbridge;
using Zalronia.Core.Modules.Skip;
using System.Web.UI;
using System.Data.Linq.SqlClient;

namespace FenbeNia.Messaging
{
    public class LoadingListSendCommandData
    {
        public LoadingListSendCommandData()
        {
            matJob = null; wbj = null;
        }
        /// <summary>
        /// False when no weighbridge job is held. When the weighbridge job points to a material
        /// job, it is true only if that job's id or object is also held. It reads the backing
        /// fields and not the matJob property, so nothing is lazily loaded. For example, a wbj with
        /// MaterialJobId 5 and neither field set gives false.
        /// </summary>
        public bool DataIsLoadedAtLeast
        {
            get {
                bool GoodData = false;
                if ((wbj != null) && (wbj.MaterialJobId != null))
                {
                    GoodData = ((_matJobId!=null) || (_matJob!=null));
                }
                else GoodData = (wbj != null);
                return GoodData;
            }
        }
        /// <summary>
        /// Caches the last decision, but only a true value short-circuits the getter, so a false or
        /// null result is worked out again on each read.
        /// </summary>
        private bool? _SendTheCommand = null;
        public bool? SendTheCommand
        {
            get
            {
                if (_SendTheCommand == true) return true;
                else
                {
                    bool OutBoundLocationIdsPresent = false;
                    // A weighbridge job with no direction is treated as outgoing, the same as
                    // Direction.Outgoing.
                    bool AtTheOutlet = (wbj != null && (wbj.Direction == null || wbj.Direction == Direction.Outgoing.ToInt32()));
                    if (AtTheOutlet)
                    {
                        OutBoundLocationIdsPresent = true;
                        this.wbJobOutboundJobLocationId = wbj.Outlet.LocationId;
                    }
                    if (matJob != null && matJob.TrafficDirection == TrafficDirection.Outbound)
                    {
                        OutBoundLocationIdsPresent = true;
                        this.matJobOutboundLocationId = matJob.Outlet.LocationId;
                    }

                    // The id fields are tested, not just the flag, because an outlet may have no
                    // LocationId. A value left by an earlier SetMatJobId call or direct assignment
                    // also counts here.
                    if (OutBoundLocationIdsPresent)
                    {
                        // if there is an outboundsoffice then TheComand is sent
                        _SendTheCommand = (matJobOutboundLocationId != null || wbJobOutboundJobLocationId != null);
                    }
                    else
                    {
                        // With no outbound job, this is false if any job is loaded and null if
                        // neither is, so null means there is nothing to decide on yet.
                        _SendTheCommand = (matJob != null || wbj != null ? false : (bool?)null);
                    }
                }
                return _SendTheCommand;
            }
        }
        // properties let us prompt a refresh of the Ids if the matJob or the wbj is assigned
        public long? wbjId { get; set; }
        /// <summary>
        /// The setter keeps wbjId in step with the job. Setting wbjId directly does not load or
        /// change the job.
        /// </summary>
        public WeighbridgeJob wbj 
        { 
            get { return _wbj; }
            set
            {
                _wbj = value;
                if (_wbj != null)
                {
                    this.wbjId = _wbj.Id;
                }
                else this.wbjId = null;
            }
        }
        private WeighbridgeJob _wbj;

        public long? matJobId
        {
            get {
                // An id from SetMatJobId or the matJob setter wins; otherwise the weighbridge
                // job's MaterialJobId is used, and null if neither exists.
                return (_matJobId != null ? _matJobId : _wbj != null ? _wbj.MaterialJobId : null);
            }
        }
        // Pass SetTheOutBoundLocationIds by method to set outboundLocationIds
        public void SetMatJobId(long? Id, ZalroniaDataContext dc)
        {
            // Stores only the id; the MaterialJob object is not loaded. A non-null id has the
            // helper overwrite both outbound location id fields through out parameters, while a
            // null id leaves them unchanged.
            _matJobId = Id;
            if (_matJobId != null) 
                ZalroniaLive.Banksman.LoadingTicket_Helper.GetTheOutBoundLocationIds(Id, dc, out wbJobOutboundJobLocationId, out matJobOutboundLocationId);
        }

        private long? _matJobId;
        public MaterialJob matJob {
            get
            {
                // Loads the material job from wbj on first read and caches it, so a later change
                // of wbj does not replace an already cached job.
                if (_matJob == null)
                {
                    if ((wbj != null) && wbj.MaterialJobId != null)
                    {
                        _matJob = wbj.MaterialJob;
                    }
                }
                return _matJob;
            }
            set
            {
                // Setting null clears the cached object but keeps _matJobId, so matJobId can still
                // report the previous id.
                _matJob = value;
                if (_matJob != null)
                {
                    this._matJobId = _matJob.Id;
                }
            }
        }
        private MaterialJob _matJob;
        public int? wbJobOutboundJobLocationId=null, matJobOutboundLocationId=null;
        public LogType? LoadingListType
        {
            get {
                // Null unless SendTheCommand is true. A material job, including one loaded lazily
                // through wbj, takes priority and gives Material_Job; otherwise Weighbridge_Job.
                return (!SendTheCommand.HasValue || SendTheCommand.Value==false) ? (LogType?)null :
                       (matJob != null) ? (LogType?)LogType.Material_Job :
                       (wbj != null) ? (LogType?)LogType.Weighbridge_Job : (LogType?)null;
            }
        }
    }
}
