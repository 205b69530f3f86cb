/*
 * Detects messages a client sends again by remembering, for each ClientId, the last request whose
 * processing finished. The lookup returns or creates the client's cache and stores the incoming
 * request on it. Each message is then checked against the previous request's ids, and completing
 * the request makes it the new previous one. CheckForDuplicates reflects only the most recent
 * lookup call.
 */
using System.Collections.Generic;
using System.Linq;

namespace MQBridge.Core
{
    public class DeviceMQBridgeRequestCacheLookup
    {
        private Dictionary<string, DeviceMQBridgeRequestCache> Lookup = new Dictionary<string, DeviceMQBridgeRequestCache>();

        public bool CheckForDuplicates { get; private set; }

        public DeviceMQBridgeRequestCache GetDeviceMQBridgeRequestCacheForClientDevice(MQBridgeRequest thisMQBridgeRequest)
        {
            if (Lookup.ContainsKey(thisMQBridgeRequest.ClientId))
            {
                DeviceMQBridgeRequestCache d = Lookup[thisMQBridgeRequest.ClientId];
                d.ThisNewMQBridgeRequestToCheck = thisMQBridgeRequest;
                // Duplicates are looked for only when some message has a positive ResendAttempt;
                // -1 (unknown), 0 and null all count as not resent.
                CheckForDuplicates = thisMQBridgeRequest.Messages.Exists(m => m.ResendAttempt != null && m.ResendAttempt.GetValueOrDefault() > 0);
                return d; 

            }
            else
            {
                DeviceMQBridgeRequestCache d = new DeviceMQBridgeRequestCache(thisMQBridgeRequest);
                CheckForDuplicates =false;
                Lookup.Add(d.DeviceIndentifier, d);
                return d;
            }
        }
    }


    public class DeviceMQBridgeRequestCache
    {
        public MQBridgeRequest PreviousMQBridgeRequest { get; set; }
        public MQBridgeRequest ThisNewMQBridgeRequestToCheck { get; set; }
        public string DeviceIndentifier { get { return ThisNewMQBridgeRequestToCheck.ClientId; } }

        public DeviceMQBridgeRequestCache(MQBridgeRequest FirstMQBridgeRequest)
        {
            PreviousMQBridgeRequest = null;
            ThisNewMQBridgeRequestToCheck = FirstMQBridgeRequest;
        }


        public bool CheckWhetherAReceivedMQBridgeMessageIsADuplication(MQBridgeMessage m)
        {
            if (PreviousMQBridgeRequest == null)
            {
                return false; //MQQB Client has started with an empty cache.    We can't tell .... so just process it.
            }
            else
            {
                // Only the immediately preceding request is searched, matching on Id: if ids A and
                // B arrived last time, a resent B is reported as a duplicate.
                return PreviousMQBridgeRequest.Messages.Exists(p => p.Id == m.Id);

            }
        }

        public void ThisMQBridgeRequestProcessingIsComplete()
        {
            // This clears the current request, so DeviceIndentifier cannot be read until the next
            // lookup sets one.
            PreviousMQBridgeRequest = ThisNewMQBridgeRequestToCheck;
            ThisNewMQBridgeRequestToCheck = null;
        }


    }
}
