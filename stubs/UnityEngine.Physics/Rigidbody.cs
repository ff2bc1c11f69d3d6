// Stand-in for Unity's Rigidbody: a non-kinematic body moves by its velocity every frame (see
// PhysicsWorld); there is no gravity, force or collision response.
namespace UnityEngine
{
    public partial class Rigidbody : Component
    {
        [SerializeField]
        private Vector3 m_Velocity;

        [SerializeField]
        private bool m_IsKinematic;

        [SerializeField]
        private bool m_UseGravity = true;

        [SerializeField]
        private bool m_DetectCollisions = true;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public bool detectCollisions
        {
            get { return m_DetectCollisions; }
            set { m_DetectCollisions = value; }
        }

        /// <summary>Puts the body to rest: its velocity becomes zero.</summary>
        public void Sleep()
        {
            m_Velocity = new Vector3(0f, 0f, 0f);
        }
    }
}
