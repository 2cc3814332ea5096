// Stand-in for the LED screens attached to the monitoring service, a device that is not rebuilt:
// the screens, their cabinets and the error points their modules measure are read from
// screens.json beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Nova.Monitoring.MarsDataAcquisition;

namespace LedScreens
{
    public class Screen
    {
        public string SN { get; set; }
        public string PortName { get; set; }
        public bool IsSupportVirtualRed { get; set; }
        public List<SpotInspectionBox> Cabinets { get; set; }
    }

    public static class AttachedScreens
    {
        private static readonly List<Screen> Screens = JsonConvert.DeserializeObject<List<Screen>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "screens.json")));

        public static Screen Find(string sn)
        {
            return Screens.FirstOrDefault(screen => screen.SN == sn);
        }
    }
}
