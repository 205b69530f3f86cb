using System;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// A photo taken on a handheld, stored against the job, collection or round that LookupType
    /// and LookupId name. Guid is held as a string, as in Zalronia_Mobile_DeletePhoto.
    /// </summary>
    public class Zalronia_Mobile_SavePhoto
    {
        public string DeviceIdentifier { get; set; }

        public string Guid { get; set; }

        public DateTime? Created { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string LookupType { get; set; }

        public string LookupId { get; set; }

        /// <summary>
        /// Comma-separated ids when the photo belongs to several records of the lookup type.
        /// </summary>
        public string LookupIds { get; set; }

        public byte[] Photo { get; set; }

        /// <summary>
        /// True when the photo was deleted on the handheld after it was sent.
        /// </summary>
        public bool? DeletedOnHandheld { get; set; }
    }
}
