/*
 * One cabinet of a screen: its position and its inspected modules.
 */
using System.Collections.Generic;

namespace Nova.Monitoring.MarsDataAcquisition
{
    public class SpotInspectionBox
    {
        public string Position { get; set; }
        public List<SpotInspectionUnit> SpotInspectionUnitList { get; set; }
    }
}
