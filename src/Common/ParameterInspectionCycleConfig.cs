/*
 * Holds one screen's spot-inspection schedule: Type 0 means at once, otherwise Hour:Minute on the
 * days that Cycle and Sign pick.
 */
namespace Nova.Monitoring.Common
{
    public class ParameterInspectionCycleConfig
    {
        public int FromType { get; set; }
        public int Type { get; set; }
        public int SenderIndex { get; set; }
        public int Hour { get; set; }
        public int Minute { get; set; }
        public int Sign { get; set; }
        public PeriodType Cycle { get; set; }
    }
}
