using UnityEngine;

namespace Follower
{
    /// <summary>
    /// Shows a face cosmetic: the faces share one texture of 8 columns, and the face renderer's
    /// texture offset picks the face's cell (Cosmetics.GetFaceIndex, face_1 is cell 0).
    /// </summary>
    public class PlayerFaceUpdater : MonoBehaviour
    {
        /// <summary>
        /// The renderer that shows the face; when empty, the renderer on this object.
        /// </summary>
        public Renderer faceRenderer;

        /// <summary>
        /// An unknown id shows the first face.
        /// </summary>
        public void UpdateFace(string faceId)
        {
            if (faceRenderer == null)
            {
                faceRenderer = GetComponent<Renderer>();
                if (faceRenderer == null)
                {
                    return;
                }
            }

            int index = Cosmetics.GetFaceIndex(faceId);
            int column = index % Global.PaletteMaxCount;
            int row = index / Global.PaletteMaxCount;
            faceRenderer.material.mainTextureOffset = new Vector2(column * Global.TextureOffset, -row * Global.TextureOffset);
        }
    }
}
