// Stand-in for the Nova.LCT.GigabitSystem.Common and .HWConfigAccessor libraries (the screens'
// smart-light config), which can't be had: only the members that BrightDataDispatcher uses.
using System;
using System.Collections.Generic;
using Nova.LCT.GigabitSystem.HWConfigAccessor;

namespace Nova.LCT.GigabitSystem.Common
{
    public class SmartLightConfigInfo
    {
        public string ScreenSN { get; set; }
        public DisplaySmartBrightEasyConfig DispaySoftWareConfig { get; set; }
        public DisplaySmartBrightEasyConfigBase DisplayHardcareConfig { get; set; }
    }
}

namespace Nova.LCT.GigabitSystem.HWConfigAccessor
{
    public class DisplaySmartBrightEasyConfigBase
    {
        public AutoBrightExtendData AutoBrightSetting { get; set; }
        public List<OneSmartBrightEasyConfig> OneDayConfigList { get; set; }
    }

    public class DisplaySmartBrightEasyConfig : DisplaySmartBrightEasyConfigBase
    {
        public string DisplayUDID { get; set; }
    }

    public class AutoBrightExtendData
    {
        public List<DisplayAutoBrightMapping> AutoBrightMappingList { get; set; } = new List<DisplayAutoBrightMapping>();
        public OpticalFailureInfo OpticalFailureInfo { get; set; } = new OpticalFailureInfo();
    }

    public class OpticalFailureInfo
    {
        public bool IsEnable { get; set; }
        public int BrightnessValue { get; set; }
    }

    public class DisplayAutoBrightMapping
    {
        public int DisplayBright { get; set; }
        public int EnvironmentBright { get; set; }
    }

    public class OneSmartBrightEasyConfig
    {
        public DateTime StartTime { get; set; }
        public SmartBrightAdjustType ScheduleType { get; set; }
        public int BrightPercent { get; set; }
        public List<DayOfWeek> CustomDayCollection { get; set; }
    }

    public enum SmartBrightAdjustType
    {
        FixedBright,
        AutoBright
    }
}
