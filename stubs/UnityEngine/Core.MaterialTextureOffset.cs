// Stand-in for Unity's Material.mainTextureOffset (an addition to the engine core's Material): the
// offset is kept so it can be read back; there is no renderer to use it.
namespace UnityEngine
{
    public partial class Material
    {
        public Vector2 mainTextureOffset { get; set; }
    }
}
