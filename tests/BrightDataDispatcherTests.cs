/*
 * Sends brightness strategies in Xcenter form to BrightDataDispatcher and reads them back through
 * GetBrightAdjustConfig. The expectations rely on SN-A001 being accepted, SN-NONE being refused
 * and SN-B002 having no stored config.
 */
using System.Collections.Generic;
using LCT.DataManager.XcenterModelBase;
using Nova.Monitoring.XcenterDispatcher;
using Xunit;

namespace XcenterDispatcher.Tests
{
    public class BrightDataDispatcherTests
    {
        private readonly BrightDataDispatcher dispatcher = new BrightDataDispatcher();

        [Fact]
        public void ReceivedStrategyReadsBackInXcenterForm()
        {
            var segments = new List<AutoBrightMapping>
            {
                new AutoBrightMapping { EnvironmentBright = 100, DisplayBright = 20 },
                new AutoBrightMapping { EnvironmentBright = 5000, DisplayBright = 90 }
            };
            var info = new BrightAdjustInfo
            {
                ScreenId = "SN-A001",
                Conditions = new List<BrightConditions>
                {
                    new BrightConditions { BrightPercent = 60, ScheduleType = 1, CronList = new[] { "5 30 7 * *" }, Segments = segments },
                    new BrightConditions { BrightPercent = 80, ScheduleType = 2, EnvironmentDefaultEnable = true, EnvironmentDefaultRatio = 40 }
                }
            };

            Assert.True(dispatcher.BrightDataReceived(info).Result);

            BrightnessConfigInfo config = dispatcher.GetBrightAdjustConfig("SN-A001");
            // A successful read leaves Message null; the other test shows the fixed text returned
            // when nothing is stored.
            Assert.Null(config.Message);
            Assert.Equal("SN-A001", config.ScreenId);
            // The order of conditions is expected to survive: 60 then 80, with schedule types 1
            // then 2.
            Assert.Equal(new[] { 60, 80 }, config.Conditions.ConvertAll(c => c.BrightPercent));
            Assert.Equal(new[] { 1, 2 }, config.Conditions.ConvertAll(c => c.ScheduleType));
            Assert.Equal(new[] { "5 30 7 * *" }, config.Conditions[0].CronList);
            // The read-back form is not a copy of what was sent. Segments were sent only on the
            // first condition and the environment default only on the second, yet every condition
            // is expected to carry both, as if they were kept once per screen.
            foreach (BrightConditions condition in config.Conditions)
            {
                Assert.Equal(new[] { "100:20", "5000:90" }, condition.Segments.ConvertAll(s => s.EnvironmentBright + ":" + s.DisplayBright));
                Assert.True(condition.EnvironmentDefaultEnable);
                Assert.Equal(40, condition.EnvironmentDefaultRatio);
            }
        }

        [Fact]
        public void UnknownScreenFailsAndMissingConfigIsReported()
        {
            var info = new BrightAdjustInfo { ScreenId = "SN-NONE", Conditions = new List<BrightConditions>() };

            var result = dispatcher.BrightDataReceived(info);

            // A refused strategy gives false with a fixed message, and the test pins its exact
            // text.
            Assert.False(result.Result);
            Assert.Equal("亮度调节策略解析失败", result.Message);
            Assert.Equal("GetBrightAdjustConfig is null", dispatcher.GetBrightAdjustConfig("SN-B002").Message);
        }
    }
}
