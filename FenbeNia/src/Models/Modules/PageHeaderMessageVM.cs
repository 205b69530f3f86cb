using Zalronia.Core.Modules;

namespace FenbeNia.Models.Modules
{
    /// <summary>
    /// The message shown in a page's header and how it is shown (success, warning, error ...).
    /// </summary>
    public class PageHeaderMessageVM
    {
        public string Message { get; set; }
        public PageHeaderMessageType Type { get; set; }

        /// <summary>
        /// True when there is a message to show.
        /// </summary>
        public bool Show
        {
            get { return !string.IsNullOrEmpty(Message); }
        }
    }
}
