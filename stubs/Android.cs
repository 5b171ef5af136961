// Stand-in for Unity's bridge to the phone's Android side (UnityEngine.AndroidJavaObject, AndroidJavaClass,
// AndroidJavaRunnable), which has no Java VM here: runOnUiThread runs its runnable at once, and every other call
// is recorded as class, method and arguments for the host to read (toasts, ShowButtons).
using System.Collections.Generic;

namespace UnityEngine {
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject {
		// The calls made, as "class.method(arguments)".
		public static readonly List<string> calls = new List<string>();
		readonly string className;

		public AndroidJavaObject(string className) {
			this.className = className;
		}

		public void Call(string methodName, params object[] args) {
			if (methodName == "runOnUiThread") {
				((AndroidJavaRunnable)args[0])();
			}
			else {
				calls.Add($"{className}.{methodName}({string.Join(", ", args)})");
			}
		}

		// The Java object returned is one of the same class, as for the factories that the controller calls.
		public T CallStatic<T>(string methodName, params object[] args) {
			Call(methodName, args);
			return (T)(object)new AndroidJavaObject(className);
		}

		public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(className + "." + fieldName);

		public override string ToString() => className;
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}
}
