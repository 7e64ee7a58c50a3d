using System.Net;
using System.Net.Sockets;

namespace MarinerSetup.Models.Commands
{
    /// <summary>
    /// Проверка портов для службы обновлений.
    /// </summary>
    internal static class AvailablePortManager
    {
        public const int MinPortRange = 1024;
        public const int MaxPortRange = 65535;

        /// <summary>
        /// True when the port is in range and a TCP listener can bind it.
        /// </summary>
        public static bool IsPortAvailable(int port)
        {
            if (port < MinPortRange || port > MaxPortRange)
                return false;
            TcpListener listener = new TcpListener(IPAddress.Any, port);
            try
            {
                listener.Start();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
