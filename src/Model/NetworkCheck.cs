/*
 * Reports whether the device has a network connection right now, using the Connectivity plugin's
 * shared instance.
 */
using Plugin.Connectivity;

namespace BrabeTia.Model
{
    public class NetworkCheck
    {
        public static bool IsInternet()
        {
            return CrossConnectivity.Current.IsConnected;
        }
    }
}
