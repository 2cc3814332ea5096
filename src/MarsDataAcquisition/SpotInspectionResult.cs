/*
 * One screen's inspection summary as SpotInspectionJob fills it. StartTime is in UTC Unix
 * milliseconds, the box list is the screen's cabinets, and Message is left unset.
 */
using System.Collections.Generic;

namespace Nova.Monitoring.MarsDataAcquisition
{
    public class SpotInspectionResult
    {
        public bool Result { get; set; }
        public string Id { get; set; }
        public int TotalPoint { get; set; }
        public string Message { get; set; }
        public bool IsSupportVirtualRed { get; set; }
        public List<SpotInspectionBox> SpotInspectionBoxList { get; set; }
        public long StartTime { get; set; }
        public List<int> SenderIndexList { get; set; }
        public string PortName { get; set; }
    }
}
