/*
 * Base view model for the page models; its constructor creates both header messages, so derived
 * pages start with non-null Message and MessageFail.
 */
using System.Web.Mvc;
using FenbeNia.Models.Modules;
using Zalronia.Core;

namespace FenbeNia.Models
{
    public class BaseVM
    {
        public BaseVM()
        {
            Message = new PageHeaderMessageVM();
            MessageFail = new PageHeaderMessageVM();
        }

        public string EventCommand { get; set; }
        public PageHeaderMessageVM Message { get; set; }
        public PageHeaderMessageVM MessageFail { get; set; }
    }
}
