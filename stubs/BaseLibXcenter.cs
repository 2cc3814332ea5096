// Stand-in for the LCT.Service.BaseLibXcenter.BLL library and its link to the Xcenter server,
// which is not rebuilt: a notification sent to Xcenter is written as JSON to standard output.
using System;
using LCT.Service.MessageCommonXcenter.Model;
using Newtonsoft.Json;

namespace LCT.Service.BaseLibXcenter.BLL
{
    public class TreatmentResult
    {
        public TreatmentResult(bool result, string message)
        {
            Result = result;
            Message = message;
        }

        public bool Result { get; }
        public string Message { get; }
    }

    public static class XcenterContext
    {
        public static Action<XcenterNotify> SendMessageEvent = notify => Console.WriteLine(JsonConvert.SerializeObject(notify));
    }
}
