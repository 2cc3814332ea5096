/*
 * Pairs a serial number with the config text stored under it.
 */
namespace Nova.Monitoring.DAL
{
    public class ConfigInfo
    {
        public string SN { get; set; }
        public string Content { get; set; }
    }
}
