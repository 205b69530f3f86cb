/*
 * Lists the three possible outcomes of checking whether a custom schedule can be changed.
 */
using System.Net.Mail;
using System.Timers;
using Zalronia.DataBase;
using LanbeZo;
using System.Web;
using System.Data.Entity;

namespace FenbeNia
{
    public partial class ScheduleHelper
    {
        /// <summary>
        /// Members take implicit values 0, 1 and 2, so reordering them changes their numbers.
        /// </summary>
        public enum CanChangeCustomScheduleResult
        {
            CustomScheduled,
            AlreadyScheduled,
            CanSchedule,
        }
    }
}
