// Stand-in for the server cluster's common types and its entity relation and item databases, in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELDEBEX.ServerCluster.Common
{
    public enum ItemType { Task }

    public enum EntityType { Contact, Client }

    public enum EntityRelationType { Child }

    /// <summary>
    /// An entity by its type and id
    /// </summary>
    public record EntityBase(EntityType EntityType, Guid Id);

    /// <summary>
    /// A relation from one entity to another
    /// </summary>
    public record EntityRelation(EntityBase From, EntityBase To, EntityRelationType RelationType);

    public class EntityRelationDB
    {
        public List<EntityRelation> Relations { get; } = new List<EntityRelation>();

        /// <summary>
        /// Ids of the entities of the given type that the given entity relates to
        /// </summary>
        public Guid[] ListAllIds(EntityType fromType, Guid fromId, EntityType toType,
            EntityRelationType relationType) =>
            Relations.Where(r => r.From == new EntityBase(fromType, fromId) &&
                r.To.EntityType == toType && r.RelationType == relationType)
                .Select(r => r.To.Id).ToArray();
    }

    public class CommonDB
    {
        public Dictionary<EntityBase, object> Items { get; } = new Dictionary<EntityBase, object>();

        /// <summary>
        /// The business item of an entity; null when absent
        /// </summary>
        public object GetEntityItem(EntityBase entity) =>
            Items.TryGetValue(entity, out var item) ? item : null;
    }
}
