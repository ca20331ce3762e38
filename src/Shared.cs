using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Access.Cache
{
    /// <summary>
    /// The shared databases of the server the client talks to
    /// </summary>
    public static class Shared
    {
        public static EntityRelationDB EntityRelationDB => ServerProvider.Server.EntityRelationDB;

        public static CommonDB CommonDB => ServerProvider.Server.CommonDB;
    }
}
