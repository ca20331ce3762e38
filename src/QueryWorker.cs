#region Using
using PELDEBEX.Client.Framework.Generic;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;
#endregion

namespace Library.BasePanels.Components
{
    /// <summary>
    /// Asynchronous worker that loads the items of a query
    /// </summary>
    public abstract class QueryWorker<T> : LoadWorker<T>
    {
        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="host"></param>
        /// <param name="db"></param>
        /// <param name="itemType"></param>
        protected QueryWorker(ITreeListHost<NewEventArgs<T>> host, object db, ItemType itemType)
            : base(host, db, itemType)
        {
        }
    }
}
