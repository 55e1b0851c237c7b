/*
 * Plain data with no JsonProperty attributes, so JSON keys map to properties by name.
 */
namespace BrabeTia.Model
{
    public class Message
    {
        public int id { get; set; }
        public string message { get; set; }
        public int? flag { get; set; }
        public string VersionNumber { get; set; }
        public string VersionName { get; set; }
    }
}
