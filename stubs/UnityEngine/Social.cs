// Stand-in for the engine's UnityEngine.Social: no game platform is signed in here; requests answer "not done".
using System;

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser s_LocalUser = new LocalUser();

        public static LocalUser localUser { get { return s_LocalUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null) callback(false);
        }

        public sealed class LocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = false;
                if (callback != null) callback(false);
            }
        }
    }

    // No Java VM here: calls do nothing and give the type's default; a static object field gives an empty object.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        internal string className { get; private set; }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Empty<T>(methodName); }
        public T Get<T>(string fieldName) { return Empty<T>(fieldName); }
        public T GetStatic<T>(string fieldName) { return Empty<T>(fieldName); }
        public T CallStatic<T>(string methodName, params object[] args) { return Empty<T>(methodName); }
        public void Dispose() { }

        static T Empty<T>(string name)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
