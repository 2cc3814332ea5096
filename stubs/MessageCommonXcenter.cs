// Stand-in for the LCT.Service.MessageCommonXcenter.Model library (Xcenter's message envelope),
// which can't be had: only the members that the dispatchers use.
namespace LCT.Service.MessageCommonXcenter.Model
{
    public class XcenterPackage
    {
        public int CascadeId { get; set; }
    }

    public class XcenterNotify
    {
        public string CommPort { get; set; }
        public object Data { get; set; }
        public int CascadeId { get; set; }
        public string Method { get; set; }
    }

    public enum XcenterMessageType
    {
        spotCheckFinishInfoData
    }
}
