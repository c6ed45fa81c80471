// Stand-in for Unity's bridge to Android's Java classes. There is no Android here: each object
// records what it is and what was called on it, and the activity's startActivity logs the intent.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        string description;

        public AndroidJavaObject(string className, params object[] args)
        {
            description = args.Length == 0 ? className : $"{className}({string.Join(", ", args)})";
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName == "startActivity")
                Debug.Log("startActivity: " + args[0]);
        }

        // The activity answers its package name; the intent's builder calls return the intent.
        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return (T)(methodName == "getPackageName" ? Application.identifier : (object)this);
        }

        void Record(string methodName, object[] args) => description += $".{methodName}({string.Join(", ", args)})";

        public void Dispose()
        {
        }

        public override string ToString() => description;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) : base(className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(className + "." + fieldName);

        // Uri.fromParts(scheme, ssp, fragment) gives the uri scheme:ssp.
        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(className, $"{args[0]}:{args[1]}");
    }
}
