// Stand-in for Unity's Camera as a type (UnityEngine): TMP_TextUtilities.FindIntersectingLink
// takes one. Partial, so the engine core or another stand-in may give it members.
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
    }
}
