// Stand-in for the LCT.DataManager.XcenterModelBase library (Xcenter's message models), which
// can't be had: only the members that the dispatchers use.
using System.Collections.Generic;

namespace LCT.DataManager.XcenterModelBase
{
    public class BrightnessConfigInfo
    {
        public string Message { get; set; }
        public string ScreenId { get; set; }
        public List<BrightConditions> Conditions { get; set; }
    }

    public class BrightAdjustInfo
    {
        public string ScreenId { get; set; }
        public long ValidTime { get; set; }
        public List<BrightConditions> Conditions { get; set; }
    }

    public class BrightConditions
    {
        public int BrightPercent { get; set; }
        public int ScheduleType { get; set; }
        public string[] CronList { get; set; }
        public bool EnvironmentDefaultEnable { get; set; }
        public double EnvironmentDefaultRatio { get; set; }
        public List<AutoBrightMapping> Segments { get; set; }
    }

    public class AutoBrightMapping
    {
        public int DisplayBright { get; set; }
        public int EnvironmentBright { get; set; }
    }

    public class SpotStrategyInfo
    {
        public string[] ScreenIdList { get; set; }
        public long ValidTime { get; set; }
        public ExecutionStrategy ExecutionStrategy { get; set; }
    }

    public class ExecutionStrategy
    {
        public int Type { get; set; }
        public string[] CronList { get; set; }
    }
}
