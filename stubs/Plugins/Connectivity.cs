// Stand-in for the Plugin.Connectivity library: reports the machine's real network state.
// Only a test's own call (Simular) may change what it reports.
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : System.EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Conectividad Current { get; } = new Conectividad();
    }

    public class Conectividad
    {
        bool? simulado;

        public bool IsConnected => simulado ?? NetworkInterface.GetIsNetworkAvailable();

        public event ConnectivityChangedEventHandler ConnectivityChanged;

        /// <summary>
        /// For tests: the device goes offline or back online, and the change is announced.
        /// </summary>
        public void Simular(bool conectado)
        {
            simulado = conectado;
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = conectado });
        }
    }
}
