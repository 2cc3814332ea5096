// Stand-in for the LCT.DataManager.XcenterTransferStation.Model library (the spot-check report
// sent to Xcenter), which can't be had: only the members that OnSpotFinished sets.
using System.Collections.Generic;

namespace LCT.DataManager.XcenterTransferStation.Model
{
    public class SpotFinishedInfo
    {
        public List<SpotResult> SpotResults { get; set; } = new List<SpotResult>();
    }

    public class SpotResult
    {
        public int Status { get; set; }
        public string ScreenId { get; set; }
        public string Message { get; set; }
        public int TotalPoint { get; set; }
        public int ErrorTotalPoint { get; set; }
        public int ErrorTotalRedPoint { get; set; }
        public int ErrorTotalGreenPoint { get; set; }
        public int ErrorTotalBluePoint { get; set; }
        public int ErrorTotalVirtualRedPoint { get; set; }
        public long DetectionStartTime { get; set; }
        public long DetectionEndTime { get; set; }
        public List<SpotCabinetInfo> CabinetList { get; set; }
    }

    public class SpotCabinetInfo
    {
        public int SenderIndex { get; set; }
        public int PortIndex { get; set; }
        public int ConnectIndex { get; set; }
        public bool IsSupportVirtualRed { get; set; }
        public List<SpotModuleInfo> ModuleList { get; set; }
    }

    public class SpotModuleInfo
    {
        public int TotalPoint { get; set; }
        public int ErrorTotalPoint { get; set; }
        public int ErrorTotalRedPoint { get; set; }
        public int ErrorTotalGreenPoint { get; set; }
        public int ErrorTotalBluePoint { get; set; }
        public int ErrorTotalVirtualRedPoint { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int BusIndex { get; set; }
        public int NumberOnThisBus { get; set; }
    }
}
