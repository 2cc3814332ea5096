/*
 * Keeps at most one spot-inspection job per serial number in a static dictionary, locked on itself
 * for every read and change. Schedule replaces a screen's earlier job, then either inspects at
 * once or computes the next run time and arms a one-shot timer. On each firing, Fire checks that
 * the job is still current, advances nextRun and rearms under the lock, then inspects outside the
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LedScreens;
using Nova.LCT.GigabitSystem.Log;
using Nova.Monitoring.Common;

namespace Nova.Monitoring.MarsDataAcquisition
{
    /// <summary>
    /// Runs each screen's spot inspection on its own schedule; a newer config for a screen
    /// replaces the older one.
    /// </summary>
    public class SpotInspectionJob
    {
        /// <summary>
        /// Gets every result; while it is null, inspections still run but their results go nowhere.
        /// </summary>
        public static Action<SpotInspectionResult> SpotFinished;

        private static readonly Dictionary<string, SpotInspectionJob> Jobs = new Dictionary<string, SpotInspectionJob>();
        /// <summary>
        /// Caps each timer wait at one day, so a later run is reached by rearming in steps.
        /// </summary>
        private static readonly TimeSpan LongestWait = TimeSpan.FromDays(1);

        private readonly string sn;
        private readonly ParameterInspectionCycleConfig config;
        private DateTime? nextRun;
        private Timer timer;

        private SpotInspectionJob(string sn, ParameterInspectionCycleConfig config)
        {
            this.sn = sn;
            this.config = config;
        }

        /// <summary>
        /// Type 0 inspects at once; any other type inspects at Hour:Minute of each day, of week day
        /// Sign (1 is Sunday) or of day Sign of the month.
        /// </summary>
        public static void Schedule(string sn, ParameterInspectionCycleConfig config)
        {
            var job = new SpotInspectionJob(sn, config);
            lock (Jobs)
            {
                if (Jobs.TryGetValue(sn, out var old))
                {
                    old.timer?.Dispose();
                }
                Jobs[sn] = job;
                if (config.Type != 0)
                {
                    job.nextRun = NextTime(config, DateTime.Now);
                    job.Arm();
                }
            }
            if (config.Type == 0)
            {
                job.Inspect();
            }
        }

        public static DateTime? NextRun(string sn)
        {
            lock (Jobs)
            {
                return Jobs.TryGetValue(sn, out var job) ? job.nextRun : null;
            }
        }

        /// <summary>
        /// Tries Hour:Minute on the date of after and on each of the next 366 days, and returns the
        /// first time that falls on a matching day and is strictly later than after. If no day
        /// matches, it returns null. A weekly Sign runs from 1 for Sunday to 7 for Saturday.
        /// Example: weekly, Sign 2, 07:30, after Monday 08:00. That Monday's 07:30 is not later, so
        /// the next Monday at 07:30 is returned. A weekly Sign of 8 matches no day and gives null.
        /// </summary>
        private static DateTime? NextTime(ParameterInspectionCycleConfig config, DateTime after)
        {
            DateTime time = after.Date.AddHours(config.Hour).AddMinutes(config.Minute);
            for (int day = 0; day <= 366; day++, time = time.AddDays(1))
            {
                bool onDay = config.Cycle == PeriodType.Day
                    || config.Cycle == PeriodType.Week && (int)time.DayOfWeek + 1 == config.Sign
                    || config.Cycle == PeriodType.Month && time.Day == config.Sign;
                if (onDay && time > after)
                {
                    return time;
                }
            }
            return null;
        }

        private void Arm()
        {
            if (nextRun == null)
            {
                return;
            }
            TimeSpan wait = nextRun.Value - DateTime.Now;
            wait = wait < TimeSpan.Zero ? TimeSpan.Zero : wait > LongestWait ? LongestWait : wait;
            timer = new Timer(_ => Fire(), null, wait, Timeout.InfiniteTimeSpan);
        }

        private void Fire()
        {
            bool due;
            lock (Jobs)
            {
                // A replaced job's callback can still run; this check makes it stop without
                // inspecting or rearming.
                if (!Jobs.TryGetValue(sn, out var current) || current != this)
                {
                    return;
                }
                timer.Dispose();
                // A capped wait can fire early; then nothing is inspected and Arm just waits
                // again. Counting on from the old nextRun catches up missed slots one at a time,
                // each with a zero wait.
                due = DateTime.Now >= nextRun;
                if (due)
                {
                    nextRun = NextTime(config, nextRun.Value);
                }
                Arm();
            }
            if (!due)
            {
                return;
            }
            try
            {
                Inspect();
            }
            catch (Exception e)
            {
                SystemLogCtrl.Error("SpotInspectionJob >> " + sn + " >> " + e.Message);
            }
        }

        private void Inspect()
        {
            long startTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Screen screen = AttachedScreens.Find(sn);
            var units = screen.Cabinets.SelectMany(box => box.SpotInspectionUnitList).ToList();
            // Result is true only when no module has an error point. TotalPoint counts three
            // points per pixel, so a 4×8 module adds 96.
            SpotFinished?.Invoke(new SpotInspectionResult
            {
                Result = units.All(unit => unit.AllErrorPointNumber == 0),
                Id = sn,
                TotalPoint = units.Sum(unit => unit.Width * unit.Height * 3),
                IsSupportVirtualRed = screen.IsSupportVirtualRed,
                SpotInspectionBoxList = screen.Cabinets,
                StartTime = startTime,
                SenderIndexList = new List<int> { config.SenderIndex },
                PortName = screen.PortName
            });
        }
    }
}
