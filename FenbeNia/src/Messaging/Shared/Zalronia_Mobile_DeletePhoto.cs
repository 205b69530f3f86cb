/*
 * Message asking to delete a photo, identified by a device identifier and a Guid string.
 */
using System;
using System.Data.Linq;

namespace FenbeNia.Messaging.Shared
{
    public class Zalronia_Mobile_DeletePhoto
    {
        public string DeviceIdentifier { get; set; }

        public string Guid { get; set; }
    }
}
