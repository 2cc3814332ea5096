/*
 * Stores light-probe configs as a JSON list in LightProbeCfg.json in the program's base folder,
 * reached through one shared instance. Every call rereads the whole file, and a save rewrites it,
 * so nothing is held in memory between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Nova.Monitoring.DAL
{
    /// <summary>
    /// Keeps the light-probe configs, one per serial number, in a JSON file beside the program.
    /// </summary>
    public class MonitorDataAccessor
    {
        private static readonly MonitorDataAccessor instance = new MonitorDataAccessor();
        private readonly string path = Path.Combine(AppContext.BaseDirectory, "LightProbeCfg.json");

        public static MonitorDataAccessor Instance()
        {
            return instance;
        }

        public List<ConfigInfo> GetLightProbeCfg(string sn)
        {
            return ReadAll().Where(config => config.SN == sn).ToList();
        }

        public void SaveLightProbeCfg(ConfigInfo config)
        {
            List<ConfigInfo> configs = ReadAll();
            // Removing entries with the same SN before adding turns a save into a replace.
            configs.RemoveAll(item => item.SN == config.SN);
            configs.Add(config);
            File.WriteAllText(path, JsonConvert.SerializeObject(configs));
        }

        private List<ConfigInfo> ReadAll()
        {
            // A missing file reads as an empty list.
            return File.Exists(path) ? JsonConvert.DeserializeObject<List<ConfigInfo>>(File.ReadAllText(path)) : new List<ConfigInfo>();
        }
    }
}
