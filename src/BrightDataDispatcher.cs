/*
 * Converts screen brightness schedules between the locally stored light-probe configuration and
 * the Xcenter message models. GetBrightAdjustConfig reads the stored JSON for a serial number and
 * builds one condition per scheduled entry, each with a cron string for its start time plus copies
 * of the shared auto-brightness segments and fallback setting. BrightDataReceived goes the other
 * way: DataConvert rebuilds a SmartLightConfigInfo from the incoming conditions and hands it to
 * the client dispatcher singleton. Both directions offset ScheduleType by one and order cron
 * fields as second, minute, hour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LCT.DataManager.XcenterModelBase;
using LCT.Service.BaseLibXcenter.BLL;
using LCT.Service.MessageCommonXcenter.Model;
using Newtonsoft.Json;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.HWConfigAccessor;
using Nova.LCT.GigabitSystem.Log;
using Nova.Monitoring.DAL;
using Nova.Monitoring.DataDispatcher;

namespace Nova.Monitoring.XcenterDispatcher
{
    public class BrightDataDispatcher
    {
        public BrightnessConfigInfo GetBrightAdjustConfig(string sn)
        {
            BrightnessConfigInfo result = new BrightnessConfigInfo();
            try
            {
                // Only the first stored config is used; an empty list returns a result with just a
                // Message and no conditions.
                List<ConfigInfo> configlist = MonitorDataAccessor.Instance().GetLightProbeCfg(sn);
                if (configlist.Count == 0)
                {
                    result.Message = "GetBrightAdjustConfig is null";
                    return result;
                }

                // Any exception from here on, including a null member or a failed cast, lands in
                // the catch, so a caller can get a partly filled ScreenId and Conditions next to
                // the error Message.
                var info = JsonConvert.DeserializeObject<SmartLightConfigInfo>(configlist[0].Content);
                result.ScreenId = configlist[0].SN;
                result.Conditions = new List<BrightConditions>();
                foreach (var item in info.DisplayHardcareConfig.OneDayConfigList)
                {
                    var brightcondition = new BrightConditions();
                    brightcondition.BrightPercent = item.BrightPercent;
                    // The outgoing type is the enum value plus one, so enum value 0 goes out as 1;
                    // DataConvert subtracts one on the way back.
                    brightcondition.ScheduleType = (int)item.ScheduleType + 1;
                    // Only the time of day goes into the cron; the date part of StartTime is
                    // dropped.
                    brightcondition.CronList = new string[] { GetCronStr(item.StartTime) };
                    result.Conditions.Add(brightcondition);
                }

                foreach (var item in result.Conditions)
                {
                    // The fallback switch and value come from the software half of the config,
                    // while the segments below come from the hardware half; the same values are
                    // repeated on every condition.
                    item.EnvironmentDefaultEnable = ((DisplaySmartBrightEasyConfigBase)info.DispaySoftWareConfig).AutoBrightSetting.OpticalFailureInfo.IsEnable;
                    item.EnvironmentDefaultRatio = ((DisplaySmartBrightEasyConfigBase)info.DispaySoftWareConfig).AutoBrightSetting.OpticalFailureInfo.BrightnessValue;
                    // Each condition gets its own list of new mapping objects rather than sharing
                    // one list.
                    item.Segments = new List<AutoBrightMapping>();
                    foreach (var mapping in info.DisplayHardcareConfig.AutoBrightSetting.AutoBrightMappingList)
                    {
                        var autoBrightMapping = new AutoBrightMapping();
                        autoBrightMapping.DisplayBright = mapping.DisplayBright;
                        autoBrightMapping.EnvironmentBright = mapping.EnvironmentBright;
                        item.Segments.Add(autoBrightMapping);
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                SystemLogCtrl.Error("BrightDataDispatcher >> GetBrightAdjustConfig >> 获取亮度配置异常！" + e.Message);
                result.Message = "BrightDataDispatcher GetBrightAdjustConfig Error!" ;
                return result;
            }
        }
        /// <summary>
        /// Builds a cron with unpadded fields, e.g. 07:30:05 gives "5 30 7 * *"; GetGetTimeStr
        /// reads it back as "7:30:5".
        /// </summary>
        private string GetCronStr(DateTime time)
        {
            var second = time.Second.ToString();
            var minute = time.Minute.ToString();
            var hour = time.Hour.ToString();
            return second + " " + minute + " " + hour + " * *";
        }

        /// <summary>
        /// ScreenId becomes the ScreenSN key for the dispatcher and ValidTime is passed in its
        /// string form; exceptions thrown by DataConvert, such as an unparsable cron time, are not
        /// caught here.
        /// </summary>
        public TreatmentResult BrightDataReceived(BrightAdjustInfo brightInfo)
        {
            SystemLogCtrl.Info("收到来自Xcenter的亮度调节策略信息，数据内容为:" + JsonConvert.SerializeObject(brightInfo));
            var data = DataConvert(brightInfo);
            if (!DataDispatcher.ClientDispatcher.Instance.BrightnessRulesReceived(data.ScreenSN, data, brightInfo.ValidTime.ToString()))
            {
                SystemLogCtrl.Error("亮度调节策略解析失败");
                return new TreatmentResult(false, "亮度调节策略解析失败");
            }
            SystemLogCtrl.Info("亮度调节策略解析完成");
            return new TreatmentResult(true, "");
        }

        /// <summary>
        /// Fills the software and hardware halves with identical schedule entries and mappings,
        /// each half with its own lists and objects; only the software half receives the fallback
        /// setting.
        /// </summary>
        private SmartLightConfigInfo DataConvert(BrightAdjustInfo brightInfo)
        {
            SmartLightConfigInfo configInfo = new SmartLightConfigInfo();
            configInfo.ScreenSN = brightInfo.ScreenId;
            configInfo.DispaySoftWareConfig=new DisplaySmartBrightEasyConfig();
            configInfo.DispaySoftWareConfig.DisplayUDID = brightInfo.ScreenId;
            configInfo.DisplayHardcareConfig = new DisplaySmartBrightEasyConfigBase();
            ((DisplaySmartBrightEasyConfigBase)configInfo.DispaySoftWareConfig).AutoBrightSetting = new AutoBrightExtendData();
            configInfo.DisplayHardcareConfig.AutoBrightSetting = new AutoBrightExtendData();
            ((DisplaySmartBrightEasyConfigBase)configInfo.DispaySoftWareConfig).OneDayConfigList = new List<OneSmartBrightEasyConfig>();
            configInfo.DisplayHardcareConfig.OneDayConfigList = new List<OneSmartBrightEasyConfig>();
            foreach (var item in brightInfo.Conditions)
            {
                // A condition without any cron takes the current time as its start time.
                DateTime time = DateTime.Now;
                bool hasNoCron = item.CronList == null || item.CronList.Count() < 1;
                if (!hasNoCron)
                {
                    var timeStr = GetGetTimeStr(item.CronList[0]);
                    // Convert.ToDateTime on a string such as "7:30:5" gives today's date at that
                    // time; a non-numeric field throws.
                    time = Convert.ToDateTime(timeStr);
                }
                ((DisplaySmartBrightEasyConfigBase)configInfo.DispaySoftWareConfig).OneDayConfigList.Add(new OneSmartBrightEasyConfig() { StartTime = time, ScheduleType = (SmartBrightAdjustType)(item.ScheduleType - 1), BrightPercent = item.BrightPercent, CustomDayCollection=GetCustomDayCollection() });
                configInfo.DisplayHardcareConfig.OneDayConfigList.Add(new OneSmartBrightEasyConfig() { StartTime = time, ScheduleType = (SmartBrightAdjustType)(item.ScheduleType - 1), BrightPercent = item.BrightPercent, CustomDayCollection = GetCustomDayCollection() });
            }
            // Only the first condition with non-empty segments supplies the mappings; segments on
            // later conditions are ignored.
            BrightConditions segmentCondition = brightInfo.Conditions.FirstOrDefault(item => item.Segments != null && item.Segments.Count > 0);
            if (segmentCondition != null)
            {
                foreach (var item in segmentCondition.Segments)
                {
                    ((DisplaySmartBrightEasyConfigBase)configInfo.DispaySoftWareConfig).AutoBrightSetting.AutoBrightMappingList.Add(new DisplayAutoBrightMapping() { EnvironmentBright = item.EnvironmentBright, DisplayBright = item.DisplayBright });
                    configInfo.DisplayHardcareConfig.AutoBrightSetting.AutoBrightMappingList.Add(new DisplayAutoBrightMapping() { EnvironmentBright = item.EnvironmentBright, DisplayBright = item.DisplayBright });
                }
            }
            // The first condition with the fallback enabled supplies the ratio; if none is
            // enabled, the fallback keeps its default values.
            BrightConditions defaultCondition = brightInfo.Conditions.FirstOrDefault(item => item.EnvironmentDefaultEnable);
            if (defaultCondition!=null)
            {
                ((DisplaySmartBrightEasyConfigBase)configInfo.DispaySoftWareConfig).AutoBrightSetting.OpticalFailureInfo.IsEnable = true;
                ((DisplaySmartBrightEasyConfigBase)configInfo.DispaySoftWareConfig).AutoBrightSetting.OpticalFailureInfo.BrightnessValue = Convert.ToInt32(defaultCondition.EnvironmentDefaultRatio);
            }
            return configInfo;
        }



        //从Cron表达式选取时间字符串部分
        public static string GetGetTimeStr(string cron)
        {
            // Swaps the first three space-separated fields into hour:minute:second order, e.g. "5
            // 30 7 * *" gives "7:30:5"; a cron with fewer than three fields throws
            // IndexOutOfRangeException.
            return cron.Split(' ')[2] + ":" + cron.Split(' ')[1] + ":" + cron.Split(' ')[0];
        }



        /// <summary>
        /// Returns a new list of all seven days, Sunday first, so schedule entries never share one
        /// collection.
        /// </summary>
        private List<DayOfWeek> GetCustomDayCollection()
        {
            List<DayOfWeek> days = new List<DayOfWeek>();
            days.Add(DayOfWeek.Sunday);
            days.Add(DayOfWeek.Monday);
            days.Add(DayOfWeek.Tuesday);
            days.Add(DayOfWeek.Wednesday);
            days.Add(DayOfWeek.Thursday);
            days.Add(DayOfWeek.Friday);
            days.Add(DayOfWeek.Saturday);
            return days;
        }
    }
}
