/*
 * Passes a screen's rules on only when AttachedScreens knows its serial number, and otherwise
 * returns false with nothing stored or scheduled. Brightness configs are saved as JSON through
 * MonitorDataAccessor and replace that screen's earlier config; spot configs go to
 * SpotInspectionJob.Schedule.
 */
using LedScreens;
using Newtonsoft.Json;
using Nova.LCT.GigabitSystem.Common;
using Nova.Monitoring.Common;
using Nova.Monitoring.DAL;
using Nova.Monitoring.MarsDataAcquisition;

namespace Nova.Monitoring.DataDispatcher
{
    /// <summary>
    /// Hands rules from Xcenter on to an attached screen; a serial number that no attached screen
    /// has is refused.
    /// </summary>
    public class ClientDispatcher
    {
        public static ClientDispatcher Instance { get; } = new ClientDispatcher();

        public bool BrightnessRulesReceived(string sn, SmartLightConfigInfo config, string validTime)
        {
            if (AttachedScreens.Find(sn) == null)
            {
                return false;
            }
            MonitorDataAccessor.Instance().SaveLightProbeCfg(new ConfigInfo { SN = sn, Content = JsonConvert.SerializeObject(config) });
            return true;
        }

        public bool SpotRulesReceived(string sn, ParameterInspectionCycleConfig config, string validTime)
        {
            if (AttachedScreens.Find(sn) == null)
            {
                return false;
            }
            // A Type 0 config is inspected inside this call, before true is returned.
            SpotInspectionJob.Schedule(sn, config);
            return true;
        }
    }
}
