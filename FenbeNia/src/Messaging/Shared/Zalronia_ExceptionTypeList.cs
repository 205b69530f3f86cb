/*
 * Carries exception types in one message; the constructor starts the list empty, and each
 * ExceptionTypeData holds an id, description and a Deleted flag.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Exceptions a driver can record on a job.
    /// </summary>
    public class Zalronia_ExceptionTypeList
    {
        public Zalronia_ExceptionTypeList()
        {
            ExceptionTypes = new List<ExceptionTypeData>();
        }

        public List<ExceptionTypeData> ExceptionTypes { get; set; }
    }

    public class ExceptionTypeData
    {
        public int ExceptionTypeId { get; set; }
        public bool Deleted { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// PhotoRequired and FeedbackRequired are nullable; ApplicationType is a free string.
        /// </summary>
        public bool? PhotoRequired { get; set; }
        public string ApplicationType { get; set; }
        public bool? FeedbackRequired { get; set; }
    }
}
