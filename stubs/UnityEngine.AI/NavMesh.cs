// Stand-in for Unity's navigation mesh (UnityEngine.AI NavMesh, NavMeshPath, NavMeshPathStatus):
// there is no baked mesh, so every path is the straight line from start to end.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid,
    }

    public partial class NavMeshPath
    {
        private Vector3[] m_Corners = new Vector3[0];

        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

        /// <summary>A copy of the path's corner points, start first.</summary>
        public Vector3[] corners
        {
            get { return (Vector3[])m_Corners.Clone(); }
        }

        public void ClearCorners()
        {
            m_Corners = new Vector3[0];
        }

        internal void SetCorners(Vector3[] points)
        {
            m_Corners = points;
        }
    }

    public static partial class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>Fills path with the two corners {sourcePosition, targetPosition}; always complete.</summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.SetCorners(new[] { sourcePosition, targetPosition });
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }
}
