// Stand-in for System.ServiceProcess.ServiceController: Mono does not implement it on Linux (even setting
// ServiceName throws). A service is Running while the "host:port" that the appSetting named after the
// service gives (e.g. "PSW Share Proxy Service" = "localhost:1503") accepts a connection, else Stopped.
using System;
using System.Configuration;
using System.Net.Sockets;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    public class ServiceController
    {
        public string ServiceName { get; set; }

        public ServiceControllerStatus Status
        {
            get
            {
                string endpoint = ConfigurationManager.AppSettings[ServiceName];
                if (string.IsNullOrEmpty(endpoint))
                    return ServiceControllerStatus.Stopped;
                int colon = endpoint.LastIndexOf(':');
                try
                {
                    using (TcpClient client = new TcpClient())
                    {
                        client.Connect(endpoint.Substring(0, colon), int.Parse(endpoint.Substring(colon + 1)));
                        return ServiceControllerStatus.Running;
                    }
                }
                catch (SocketException)
                {
                    return ServiceControllerStatus.Stopped;
                }
            }
        }
    }
}
