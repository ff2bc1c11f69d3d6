// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): there is no Java VM
// here, so calls do nothing but write to the log.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        protected readonly string className;

        protected AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("Android bridge: " + className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ") - no Java VM, ignored");
        }

        /// <summary>No Java VM: there is no reference to release.</summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
