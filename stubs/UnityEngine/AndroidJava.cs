// Part of the Unity engine stand-in, the phone stand-in: AndroidJavaClass/AndroidJavaObject record each call to the Java side and answer plainly.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// Every Call made, as "object.method(arg1,arg2)", and each page opened (Application.OpenURL), oldest first.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        private readonly string javaName;

        public AndroidJavaObject(string className)
        {
            javaName = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(fieldName);
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default(T);
        }

        private void Record(string methodName, object[] args)
        {
            Record(javaName + "." + methodName + "(" + string.Join(",", args) + ")");
        }

        /// <summary>
        /// No Java reference is held, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        internal static void Record(string call)
        {
            lock (Calls)
            {
                Calls.Add(call);
            }
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
