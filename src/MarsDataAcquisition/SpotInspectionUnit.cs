/*
 * One inspected module: its pixel size, its error counts in total and per colour, and its place.
 * SpotInspectionJob counts Width × Height × 3 points for it and passes the screen only if
 * AllErrorPointNumber is 0.
 */
namespace Nova.Monitoring.MarsDataAcquisition
{
    public class SpotInspectionUnit
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int AllErrorPointNumber { get; set; }
        public int RedPointErrorNumber { get; set; }
        public int GreenPointErrorNumber { get; set; }
        public int BluePointErrorNumber { get; set; }
        public int VirtualRedPointErrorNumber { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int BusIndex { get; set; }
        public int NumberOnThisBus { get; set; }
    }
}
