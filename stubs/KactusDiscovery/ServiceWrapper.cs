// Stand-in for ServiceWrapper<T> of the maker's KactusDiscovery connection library, which can't be had here:
// it joins the server's base address and the service's name into the endpoint and opens a net.tcp channel to it.
using System;
using System.ServiceModel;

namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string direccionBase, string nombreServicio)
        {
            EndpointAddress direccion = new EndpointAddress(new Uri(new Uri(direccionBase), nombreServicio));
            Channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), direccion).CreateChannel();
        }
    }
}
