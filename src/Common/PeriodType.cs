/*
 * Chooses whether a timed inspection repeats daily, weekly or monthly.
 */
namespace Nova.Monitoring.Common
{
    public enum PeriodType
    {
        Day,
        Week,
        Month
    }
}
