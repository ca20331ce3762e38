using PELDEBEX.ServerCluster;

namespace PELDEBEX.Client.Access.Proxy
{
    /// <summary>
    /// The server cluster the client talks to
    /// </summary>
    public static class ServerProvider
    {
        public static Server Server { get; set; } = new Server();
    }
}
