/*
 * Holds one participation entry, filled by name from the JSON list in
 * FextrListApiResult.Participations. It carries mall and event identifiers, access settings,
 * closing flags, user flags and a jackpot amount as a double.
 */
namespace App2Win_2.Models
{
    public class FextrModel
    {
        public int MallId { get; set; }
        public int EventId { get; set; }
        public string MallName { get; set; }
        public string EventName { get; set; }
        public string FextrTitle { get; set; }
        public string FextrLogo { get; set; }
        public string FextrAccessMode { get; set; }
        public int FextrThreshold { get; set; }
        public bool IsEventClosed { get; set; }
        public bool IsFextrClosed { get; set; }
        public bool IsUserAccessed { get; set; }
        public bool IsUserExtracted { get; set; }
        public string EventEndDate { get; set; }
        public double FextrJackpot { get; set; }
        public string FextrPrizeType { get; set; }



    }
}
