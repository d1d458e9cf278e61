// Stands in for Unity's Java bridge: there is no Java VM, so each call prints the Java class, member and arguments.
namespace UnityEngine {

    public class AndroidJavaObject {
        protected string javaName;

        internal AndroidJavaObject(string javaName) { this.javaName = javaName; }

        public override string ToString() { return javaName; }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) {
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject {
            PlayerLoop.Say("AndroidJavaClass " + javaName + " GetStatic " + fieldName);
            return (T)new AndroidJavaObject(javaName + "." + fieldName);
        }

        public void CallStatic(string methodName, params object[] args) {
            PlayerLoop.Say("AndroidJavaClass " + javaName + " CallStatic " + methodName + "(" + string.Join(", ", args) + ")");
        }
    }
}
