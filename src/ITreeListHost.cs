using System.Collections.Generic;

namespace PELDEBEX.Library.BaseTreeList
{
    /// <summary>
    /// A panel's tree list that shows the nodes a worker loads
    /// </summary>
    public interface ITreeListHost<T>
    {
        /// <summary>
        /// Show the loaded nodes, added to those shown or in their place
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="keepExisting"></param>
        void LoadNodes(IList<T> nodes, bool keepExisting);
    }
}
