using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// The exceptions a driver recorded on a job while loading or unloading.
    /// </summary>
    public class JobExceptionList : List<JobExceptionData>
    {
    }

    public class JobExceptionData
    {
        public int ExceptionTypeId { get; set; }
        public string Feedback { get; set; }
    }
}
