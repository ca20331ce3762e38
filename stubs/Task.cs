// Stand-in for the server cluster's task: an in-memory record with what the reads filter on.
using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.Task
{
    /// <summary>
    /// A task as the server holds it
    /// </summary>
    public class Task
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Subject { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public Guid TypeId { get; set; }
        public Guid PriorityId { get; set; }
        public Guid StatusId { get; set; }
        public Guid AssignedTo { get; set; }
        public Guid CreatedBy { get; set; }
        public List<Guid> SharedTo { get; set; } = new List<Guid>();
        public EntityBase Entity { get; set; }
        public EntityBase ParentEntity { get; set; }

        /// <summary>
        /// Time of the last change
        /// </summary>
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;
    }
}
