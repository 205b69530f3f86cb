/*
 * Two plain property bags for batching plant messages about a concrete job: one names the plant
 * assigned and when it was assigned, the other gives the plant load time and a temperature
 * threshold flag.
 */
namespace FenbeNia.Messaging.ZalroniaLive.Concrete
{
    public class Zalronia_ZalroniaLiveConcreteJob_Server_BatchingPlantAssignment
    {
        public long RMCJobId { get; set; }
        public string TicketNo { get; set; }
        public string ConcreteJobGuid { get; set; }
        public string PlantCode { get; set; }
        public string PlantName { get; set; }
        /// <summary>
        /// Times are kept as strings, and no format is checked here.
        /// </summary>
        public string PlantAssignmentTime { get; set; }
    }

    public class Zalronia_ZalroniaLiveConcreteJob_Server_BatchingPlantUpdate
    {
        public long RMCJobId { get; set; }
        public string TicketNo { get; set; }
        public string ConcreteJobGuid { get; set; }
        public string PlantLoadTime { get; set; }
        public bool PlantTemperatureUnderThreshold { get; set; }
    }
}
