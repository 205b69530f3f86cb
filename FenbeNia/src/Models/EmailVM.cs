/*
 * Minimal email view model holding a body text and a flag for showing a subject.
 */
using System.Web;
using Zalronia.DataBase;

namespace FenbeNia.Models
{
    public class EmailVM
    {
        public EmailVM()
        {
        }

        public string Body { get; set; }
        public bool ShowSubject { get; set; }

    }
}
