using System.Data.Common;
using System.Linq;
using ToolControlSystem.Wcf;

namespace ToolControl.Database.Update
{
    /// <summary>
    /// The location tree: each location names its parent.
    /// </summary>
    public class LocationTreeDb
    {
        /// <summary>
        /// Names subtree: the location @p0 and every location below it.
        /// </summary>
        public const string SUBTREE_SQL =
            "WITH RECURSIVE subtree(id) AS (SELECT @p0 UNION SELECT l.id FROM location l JOIN subtree s ON l.parent_id = s.id)";

        private readonly DbConnection mConnection;

        public LocationTreeDb(DbConnection connection)
        {
            mConnection = connection;
        }

        /// <summary>
        /// True when Id2 lies below Id1.
        /// </summary>
        public bool IsDescendant(WcfIdRelation relation)
            => relation.Id1 != relation.Id2
               && mConnection.ReadAll(r => r.GetBoolean(0), SUBTREE_SQL + " SELECT EXISTS (SELECT 1 FROM subtree WHERE id = @p1)", relation.Id1, relation.Id2).Single();
    }
}
