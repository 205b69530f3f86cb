/*
 * Schedule frequency values are powers of two from 1 to 128. No member takes 2, so Once is
 * followed directly by Daily at 4.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalronia.Core
{
    public enum SQLSchedulerFrequencyType
    {
        Once = 1,
        
        Daily = 4,
        
        Weekly = 8,

        Monthly = 16,

        MonthlyRelative = 32,

        AgentStart = 64,

        ComputerIdle = 128,
    }
}
