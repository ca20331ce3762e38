// Stand-in for the server cluster's task database: a list of tasks in memory, filtered for real.
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.Task
{
    /// <summary>
    /// The tasks and the reads on them; an empty id list does not narrow
    /// </summary>
    public class TaskDB
    {
        public List<Task> Tasks { get; } = new List<Task>();

        public IEnumerable<Task> ReadAllFilteredAssignedToMe(List<Guid> types, List<Guid> priorities,
            List<Guid> statuses, Guid userId, DateTime fromTimestamp) =>
            ReadAllFiltered(types, priorities, statuses, fromTimestamp).Where(t => t.AssignedTo == userId);

        public IEnumerable<Task> ReadAllFilteredCreatedByMe(List<Guid> types, List<Guid> priorities,
            List<Guid> statuses, Guid userId, DateTime fromTimestamp) =>
            ReadAllFiltered(types, priorities, statuses, fromTimestamp).Where(t => t.CreatedBy == userId);

        public IEnumerable<Task> ReadAllFilteredSharedToMe(List<Guid> types, List<Guid> priorities,
            List<Guid> statuses, Guid userId, DateTime fromTimestamp) =>
            ReadAllFiltered(types, priorities, statuses, fromTimestamp).Where(t => t.SharedTo.Contains(userId));

        /// <summary>
        /// Tasks by the filter lists; a null entity or parent entity does not narrow
        /// </summary>
        public IEnumerable<Task> ReadAllFilteredQuery(List<Guid> types, List<Guid> priorities,
            List<Guid> statuses, List<Guid> users, EntityBase entity, EntityBase parentEntity) =>
            ReadAllFiltered(types, priorities, statuses, DateTime.MinValue).Where(t =>
                IsIn(users, t.AssignedTo) &&
                (entity == null || entity.Equals(t.Entity)) &&
                (parentEntity == null || parentEntity.Equals(t.ParentEntity)));

        private IEnumerable<Task> ReadAllFiltered(List<Guid> types, List<Guid> priorities,
            List<Guid> statuses, DateTime fromTimestamp) =>
            Tasks.Where(t => IsIn(types, t.TypeId) && IsIn(priorities, t.PriorityId) &&
                IsIn(statuses, t.StatusId) && t.Timestamp >= fromTimestamp);

        private static bool IsIn(List<Guid> ids, Guid id) => ids.Count == 0 || ids.Contains(id);
    }
}
