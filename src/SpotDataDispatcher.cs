/*
 * Handles spot-inspection traffic between Xcenter and the local inspection job. SpotDataReceived
 * turns the first cron of the incoming execution strategy into a ParameterInspectionCycleConfig
 * (daily, weekly or monthly, with hour, minute and day) and passes that one config object to the
 * client dispatcher for each listed screen. The constructor attaches OnSpotFinished to the static
 * SpotInspectionJob.SpotFinished delegate, so each finished inspection is converted into a
 * SpotFinishedInfo with per-cabinet and per-module error counts and sent back through
 * XcenterContext.SendMessageEvent. Because the constructor resets that shared delegate, only the
 * most recently constructed instance receives results.
 */
using System;
using System.Linq;
using LCT.DataManager.XcenterModelBase;
using LCT.Service.BaseLibXcenter.BLL;
using LCT.Service.MessageCommonXcenter.Model;
using Newtonsoft.Json;
using Nova.Monitoring.Common;
using Nova.Monitoring.MarsDataAcquisition;
using System.Collections.Generic;
using LCT.DataManager.XcenterTransferStation.Model;
using Nova.LCT.GigabitSystem.Log;
using Nova.Monitoring.DataDispatcher;

namespace Nova.Monitoring.XcenterDispatcher
{
    public class SpotDataDispatcher
    {
        public SpotDataDispatcher()
        {
            // Clearing the shared delegate before adding leaves exactly one handler, this
            // instance's, and also drops any handler attached elsewhere.
            SpotInspectionJob.SpotFinished -= OnSpotFinished;
            SpotInspectionJob.SpotFinished = null;
            SpotInspectionJob.SpotFinished += OnSpotFinished;
        }

        public TreatmentResult SpotDataReceived(SpotStrategyInfo spotInfo,XcenterPackage xcenterPage)
        {
            SystemLogCtrl.Info("收到来自Xcenter的点检执行策略，数据内容为:" + JsonConvert.SerializeObject(spotInfo));
            var config = DataConvert(spotInfo);
            if (config == null)
            {
                SystemLogCtrl.Error("不合法的Cron表达式");
                return new TreatmentResult(false, "不合法的Cron表达式");
            }
            // The cascade id becomes the SenderIndex of the config object that every listed screen
            // receives.
            config.SenderIndex = xcenterPage.CascadeId;
            bool result=true;
            // Stops at the first screen the dispatcher rejects; screens handled before it keep the
            // rule. An empty screen list reports success without any dispatcher call.
            for (int i = 0; i < spotInfo.ScreenIdList.Length; i++)
            {
                if (!DataDispatcher.ClientDispatcher.Instance.SpotRulesReceived(spotInfo.ScreenIdList[i], config, spotInfo.ValidTime.ToString()))
                {
                    SystemLogCtrl.Error("点检执行策略解析失败");
                    return new TreatmentResult(false, "点检执行策略解析失败");
                }
            }
            SystemLogCtrl.Info(string.Format("点检执行策略解析完成，结果为：{0}",result));
            return new TreatmentResult(result, "");
        }

        private ParameterInspectionCycleConfig DataConvert(SpotStrategyInfo spotInfo)
        {
            ParameterInspectionCycleConfig config = new ParameterInspectionCycleConfig();
            config.FromType = 1;
            config.Type = spotInfo.ExecutionStrategy.Type;
            // Type 0 needs no schedule and returns at once; any other type needs a cron, and a
            // null return tells SpotDataReceived the cron is invalid.
            if (config.Type == 0)
            {
                return config;
            }
            if (spotInfo.ExecutionStrategy.CronList == null || spotInfo.ExecutionStrategy.CronList.Count() < 1)
            {
                return null;
            }
            var cron = spotInfo.ExecutionStrategy.CronList[0];
            // Empty entries are removed, so repeated spaces still yield six fields; crons with
            // fewer than six fields, such as the five-field form, are rejected.
            string[] fields = cron.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length < 6)
                return null;
            GetCronValue(fields, config);
            // Field 1 is the minute and field 2 the hour; the seconds field is ignored. A
            // non-numeric value such as "*" throws FormatException, which propagates out of
            // SpotDataReceived.
            config.Hour = Convert.ToInt32(fields[2]);
            config.Minute = Convert.ToInt32(fields[1]);
            return config;
        }

        /// <summary>
        /// Day of week (field 5) wins over day of month (field 3), and only the first listed value
        /// is kept: "0 30 8 ? * 2,4" gives Week with Sign 2, "0 0 6 15 * ?" gives Month with Sign
        /// 15, and "0 0 6 * * ?" gives Day with Sign untouched. A range such as "1-5" throws in
        /// Convert.ToInt32.
        /// </summary>
        private void GetCronValue(string[] fields, ParameterInspectionCycleConfig config)
        {
            bool hasWeekDay = fields[5] != "*"&&fields[5]!="?";
            if (hasWeekDay)
            {
                string[] weekDays = fields[5].Split(',');
                if (weekDays.Count() > 0)
                {
                    config.Sign = Convert.ToInt32(weekDays[0]);
                }
                config.Cycle = PeriodType.Week;
                return;
            }
            bool hasMonthDay = fields[3] != "*" && fields[3] != "?";
            if (hasMonthDay)
            {
                string[] days = fields[3].Split(',');
                if (days.Count() > 0)
                {
                    config.Sign = Convert.ToInt32(days[0]);
                }
                config.Cycle = PeriodType.Month;
                return;
            }
            config.Cycle = PeriodType.Day;
        }

        private void OnSpotFinished(SpotInspectionResult result)
        {
            SystemLogCtrl.Info("点检完成，点检结果原数据为:" + JsonConvert.SerializeObject(result));
            SpotFinishedInfo spotFinishedInfo = new SpotFinishedInfo();
            SpotResult spotResult = new SpotResult();
            // The result is added before it is filled; because the list holds the reference, the
            // later assignments are still sent.
            spotFinishedInfo.SpotResults.Add(spotResult);
            // Status is 0 for a passed inspection and 1 otherwise.
            spotResult.Status = result.Result ? 0 : 1;
            spotResult.ScreenId = result.Id;
            spotResult.TotalPoint = result.TotalPoint;
            spotResult.CabinetList = new List<SpotCabinetInfo>();
            spotResult.Message = result.Message;
            int errorTotalPoint = 0;
            int errorTotalRedPoint = 0;
            int errorTotalGreenPoint = 0;
            int errorTotalBluePoint = 0;
            int errorTotalVirtualRedPoint = 0;
            foreach (var spotInspectionBox in result.SpotInspectionBoxList)
            {
                SpotCabinetInfo cabinetInfo = new SpotCabinetInfo();
                // Position must have exactly three dash-separated parts; the first is ignored, and
                // boxes of any other shape are skipped, so their modules also stay out of the
                // totals.
                var strList = spotInspectionBox.Position.Split('-');
                if (strList == null || strList.Length != 3)
                {
                    continue;
                }

                // Every cabinet reports SenderIndex -1.
                cabinetInfo.SenderIndex = -1;
                cabinetInfo.PortIndex = Convert.ToInt32(strList[1]);
                cabinetInfo.ConnectIndex = Convert.ToInt32(strList[2]);
                cabinetInfo.IsSupportVirtualRed = result.IsSupportVirtualRed;
                cabinetInfo.ModuleList = new List<SpotModuleInfo>();

                foreach (var spotInspectionUnit in spotInspectionBox.SpotInspectionUnitList)
                {
                    var moduleInfo = new SpotModuleInfo();
                    // Counts three points per pixel, e.g. a 32 by 16 module gives 32 * 16 * 3 =
                    // 1536.
                    moduleInfo.TotalPoint = spotInspectionUnit.Width * spotInspectionUnit.Height * 3;
                    moduleInfo.ErrorTotalPoint = spotInspectionUnit.AllErrorPointNumber;
                    moduleInfo.ErrorTotalRedPoint = spotInspectionUnit.RedPointErrorNumber;
                    moduleInfo.ErrorTotalGreenPoint = spotInspectionUnit.GreenPointErrorNumber;
                    moduleInfo.ErrorTotalBluePoint = spotInspectionUnit.BluePointErrorNumber;
                    moduleInfo.ErrorTotalVirtualRedPoint = spotInspectionUnit.VirtualRedPointErrorNumber;
                    moduleInfo.X = spotInspectionUnit.X;
                    moduleInfo.Y = spotInspectionUnit.Y;
                    moduleInfo.BusIndex = spotInspectionUnit.BusIndex;
                    moduleInfo.NumberOnThisBus = spotInspectionUnit.NumberOnThisBus;
                    cabinetInfo.ModuleList.Add(moduleInfo);
                    // These running totals cover all modules of all accepted cabinets and are
                    // copied onto the screen result after the loop.
                    errorTotalPoint += spotInspectionUnit.AllErrorPointNumber;
                    errorTotalRedPoint += spotInspectionUnit.RedPointErrorNumber;
                    errorTotalGreenPoint += spotInspectionUnit.GreenPointErrorNumber;
                    errorTotalBluePoint += spotInspectionUnit.BluePointErrorNumber;
                    errorTotalVirtualRedPoint += spotInspectionUnit.VirtualRedPointErrorNumber;
                }

                spotResult.CabinetList.Add(cabinetInfo);
            }
            spotResult.ErrorTotalPoint = errorTotalPoint;
            spotResult.ErrorTotalRedPoint = errorTotalRedPoint;
            spotResult.ErrorTotalGreenPoint = errorTotalGreenPoint;
            spotResult.ErrorTotalBluePoint = errorTotalBluePoint;
            spotResult.ErrorTotalVirtualRedPoint = errorTotalVirtualRedPoint;
            spotResult.DetectionStartTime = result.StartTime;
            // The end time is the moment of conversion in Unix milliseconds (UTC), while the start
            // time is copied from the inspection result.
            spotResult.DetectionEndTime = (long)(DateTime.UtcNow - DateTime.UnixEpoch).TotalMilliseconds;
            SystemLogCtrl.Info("点检结果数据转换完成:" + JsonConvert.SerializeObject(spotFinishedInfo));
            // Without sender indices one notification goes out with no CascadeId; otherwise one
            // goes out per sender index, all carrying the same SpotFinishedInfo object.
            if (result.SenderIndexList==null||result.SenderIndexList.Count<1)
            {
                var notify = new XcenterNotify();
                notify.CommPort = result.PortName;
                notify.Data = spotFinishedInfo;
                notify.Method = XcenterMessageType.spotCheckFinishInfoData.ToString();
                XcenterContext.SendMessageEvent(notify);
            }
            else
            {
                for (int i = 0; i < result.SenderIndexList.Count; i++)
                {
                    var notify = new XcenterNotify();
                    notify.CommPort = result.PortName;
                    notify.Data = spotFinishedInfo;
                    notify.CascadeId = result.SenderIndexList[i];
                    notify.Method = XcenterMessageType.spotCheckFinishInfoData.ToString();
                    XcenterContext.SendMessageEvent(notify);
                }
            }
        }
    }
}
