// Stand-in for the Unity engine: the bridge to Android's Java classes, with no device behind it. It
// records every call it gets in AndroidJavaClass.ReceivedCalls, so a run shows what the device was asked.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string ClassName;

        public AndroidJavaObject(string className)
        {
            ClassName = className;
        }

        public override string ToString()
        {
            return ClassName;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Every static call made through the bridge, in order, as "Class.Method" with its arguments.
        /// </summary>
        public static readonly List<KeyValuePair<string, object[]>> ReceivedCalls = new List<KeyValuePair<string, object[]>>();

        public AndroidJavaClass(string className) : base(className)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            ReceivedCalls.Add(new KeyValuePair<string, object[]>(ClassName + "." + methodName, args));
        }

        /// <summary>
        /// A static Java object field reads as a handle named after the field.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(ClassName + "." + fieldName) : default(T);
        }
    }
}
