// Stand-in for Unity's Camera: Camera.main, aspect from Screen, orthographic/perspective settings and
// a simple projection from the camera's transform (it looks along its forward axis, the whole
// screen is its viewport).
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        [SerializeField]
        private bool m_Orthographic;

        [SerializeField]
        private float m_OrthographicSize = 5f;

        [SerializeField]
        private float m_FieldOfView = 60f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }

                return null;
            }
        }

        /// <summary>Width over height of the screen.</summary>
        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        /// <summary>
        /// x, y: 0..1 across the view (bottom-left 0,0); z: distance in front of the camera. A
        /// point behind the camera (z negative) comes out mirrored, as in Unity.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight;
            if (m_Orthographic)
            {
                halfHeight = m_OrthographicSize;
            }
            else
            {
                float depth = local.z;
                if (System.MathF.Abs(depth) < 1e-6f)
                {
                    depth = depth < 0f ? -1e-6f : 1e-6f;
                }

                halfHeight = depth * System.MathF.Tan(m_FieldOfView * 0.5f * System.MathF.PI / 180f);
            }

            float halfWidth = halfHeight * aspect;
            return new Vector3(0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }
    }
}
