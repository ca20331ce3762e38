// Stand-in for the server cluster that the client talks to: its databases, in memory.
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Task;

namespace PELDEBEX.ServerCluster
{
    public class Server
    {
        public TaskDB TaskDB { get; } = new TaskDB();
        public EntityRelationDB EntityRelationDB { get; } = new EntityRelationDB();
        public CommonDB CommonDB { get; } = new CommonDB();
    }
}
