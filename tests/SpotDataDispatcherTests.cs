/*
 * Drives SpotDataDispatcher with spot strategies in Xcenter form and checks immediate reports,
 * refusals and timed schedules. Notifications are caught by swapping the stubbed
 * XcenterContext.SendMessageEvent for a list. The expected ports and counts depend on the screen
 * data that the stubbed AttachedScreens reads from screens.json.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LCT.DataManager.XcenterModelBase;
using LCT.DataManager.XcenterTransferStation.Model;
using LCT.Service.BaseLibXcenter.BLL;
using LCT.Service.MessageCommonXcenter.Model;
using Nova.Monitoring.MarsDataAcquisition;
using Nova.Monitoring.XcenterDispatcher;
using Xunit;

namespace XcenterDispatcher.Tests
{
    public class SpotDataDispatcherTests
    {
        private readonly SpotDataDispatcher dispatcher = new SpotDataDispatcher();
        private readonly XcenterPackage package = new XcenterPackage { CascadeId = 3 };

        /// <summary>
        /// Builds a strategy for the given screens with the given execution type and cron list,
        /// always under cascade id 3.
        /// </summary>
        private TreatmentResult Receive(int type, string[] crons, params string[] screens)
        {
            var info = new SpotStrategyInfo { ScreenIdList = screens, ExecutionStrategy = new ExecutionStrategy { Type = type, CronList = crons } };
            return dispatcher.SpotDataReceived(info, package);
        }

        [Fact]
        public void ImmediateStrategyReportsEachScreen()
        {
            var notifies = new List<XcenterNotify>();
            XcenterContext.SendMessageEvent = notifies.Add;

            // Both notifications are expected to exist by the time Receive returns, one per
            // screen, in list order.
            Assert.True(Receive(0, null, "SN-A001", "SN-B002").Result);

            Assert.Equal(new[] { "COM3", "COM4" }, notifies.Select(n => n.CommPort));
            Assert.All(notifies, n => Assert.Equal(3, n.CascadeId));
            Assert.All(notifies, n => Assert.Equal("spotCheckFinishInfoData", n.Method));
            SpotResult faulty = ((SpotFinishedInfo)notifies[0].Data).SpotResults.Single();
            Assert.Equal(1, faulty.Status);
            SpotCabinetInfo cabinet = Assert.Single(faulty.CabinetList);
            Assert.Equal(1, cabinet.PortIndex);
            Assert.Equal(new[] { 96, 96 }, cabinet.ModuleList.Select(m => m.TotalPoint));
            // Error totals are checked in this order: all, red, green, blue, virtual red. Status 1
            // marks the faulty screen and 0 the clean one.
            Assert.Equal(new[] { 5, 1, 2, 1, 1 }, new[] { faulty.ErrorTotalPoint, faulty.ErrorTotalRedPoint, faulty.ErrorTotalGreenPoint, faulty.ErrorTotalBluePoint, faulty.ErrorTotalVirtualRedPoint });
            SpotResult clean = ((SpotFinishedInfo)notifies[1].Data).SpotResults.Single();
            Assert.Equal(0, clean.Status);
            Assert.Equal(0, clean.ErrorTotalPoint);
            Assert.Equal(384, clean.CabinetList.Single().ModuleList.Single().TotalPoint);
        }

        [Fact]
        public void BadCronOrUnknownScreenFails()
        {
            // A cron with too few fields and a missing cron list give the same message; an unknown
            // screen fails with a different one.
            Assert.Equal("不合法的Cron表达式", Receive(1, new[] { "0 30 7" }, "SN-A001").Message);
            Assert.Equal("不合法的Cron表达式", Receive(1, null, "SN-A001").Message);
            var unknown = Receive(0, null, "SN-NONE");
            Assert.False(unknown.Result);
            Assert.Equal("点检执行策略解析失败", unknown.Message);
        }

        [Fact]
        public void CronSchedulesNextWeekDayMonthDayOrDay()
        {
            DateTime now = DateTime.Now;
            var sevenThirty = new TimeSpan(7, 30, 0);

            // Extra spaces inside the cron are expected to be tolerated.
            Assert.True(Receive(1, new[] { " 0  30 7 ? * 2" }, "SN-B002").Result);
            DateTime weekly = SpotInspectionJob.NextRun("SN-B002").Value;
            Assert.Equal(DayOfWeek.Monday, weekly.DayOfWeek);
            Assert.InRange(weekly, now, now.AddDays(7));
            Assert.Equal(sevenThirty, weekly.TimeOfDay);

            // Each Receive for the same screen replaces its schedule, so NextRun reads the newest
            // one.
            Receive(1, new[] { "0 30 7 15 * ?" }, "SN-B002");
            DateTime monthly = SpotInspectionJob.NextRun("SN-B002").Value;
            Assert.Equal(15, monthly.Day);
            Assert.InRange(monthly, now, now.AddDays(31));
            Assert.Equal(sevenThirty, monthly.TimeOfDay);

            Receive(1, new[] { "0 30 7 * * ?" }, "SN-B002");
            DateTime daily = SpotInspectionJob.NextRun("SN-B002").Value;
            Assert.InRange(daily, now, now.AddDays(1));
            Assert.Equal(sevenThirty, daily.TimeOfDay);
        }
    }
}
