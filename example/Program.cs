/*
 * Reads a mode and its arguments from the command line, loads an Xcenter model from a JSON file
 * where one is named, calls the matching dispatcher and prints what it returns as indented JSON.
 */
using System;
using System.IO;
using LCT.DataManager.XcenterModelBase;
using LCT.Service.MessageCommonXcenter.Model;
using Newtonsoft.Json;
using Nova.Monitoring.XcenterDispatcher;

namespace XcenterDispatcher.Example
{
    /// <summary>
    /// Plays the Xcenter side: hands a strategy from a file to a dispatcher and prints its answer.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With fewer than two arguments the usage branch runs and the exit code is 1, so a
            // mode word on its own is refused.
            switch (args.Length > 1 ? args[0] : "")
            {
                case "bright":
                    Print(new BrightDataDispatcher().BrightDataReceived(Read<BrightAdjustInfo>(args[1])));
                    return 0;
                case "config":
                    Print(new BrightDataDispatcher().GetBrightAdjustConfig(args[1]));
                    return 0;
                // Spot needs a third argument; with only two the guard fails and the usage branch
                // runs.
                case "spot" when args.Length > 2:
                    var dispatcher = new SpotDataDispatcher();
                    var package = new XcenterPackage { CascadeId = int.Parse(args[2]) };
                    Print(dispatcher.SpotDataReceived(Read<SpotStrategyInfo>(args[1]), package));
                    // Waiting for Enter keeps the process alive after the answer is printed.
                    Console.Error.WriteLine("Press Enter to stop.");
                    Console.ReadLine();
                    return 0;
                default:
                    Console.Error.WriteLine("usage: bright FILE | config SN | spot FILE CASCADEID");
                    return 1;
            }
        }

        private static T Read<T>(string file)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
        }

        private static void Print(object value)
        {
            Console.WriteLine(JsonConvert.SerializeObject(value, Formatting.Indented));
        }
    }
}
