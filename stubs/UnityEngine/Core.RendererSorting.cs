// Stand-in for Unity's Renderer.sortingOrder (UnityEngine): the draw order of overlapping
// renderers, kept as a plain value; nothing here draws.
namespace UnityEngine
{
    public partial class Renderer
    {
        [SerializeField] int m_SortingOrder;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }
}
