// Stand-in for the Xam.Plugin.Connectivity package, which NuGet does not serve here: connected
// when the machine has a network interface up.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public class CrossConnectivity : IConnectivity
    {
        public static IConnectivity Current { get; } = new CrossConnectivity();

        public bool IsConnected =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up);
    }
}
