// Stand-in for Unity's AndroidJavaObject: the device; every call is recorded as "class.method(args)" in AndroidJavaObject.calls and answers a default, or once the answer a test put in AndroidJavaObject.answers under "class.method".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> calls = new List<string>();
        public static readonly Dictionary<string, object> answers = new Dictionary<string, object>();

        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("new " + className, args);
        }

        protected AndroidJavaObject(string className, bool quiet)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(className + "." + methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(className + "." + methodName, args);
            return Answer<T>(className + "." + methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(className + "." + methodName, args);
            // Also calls OMGSignIn.Answer with the method name, which Unity's CallStatic does not
            // do.
            OMGSignIn.Answer(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(className + "." + methodName, args);
            return Answer<T>(className + "." + methodName);
        }

        public T Get<T>(string fieldName)
        {
            Record(className + "." + fieldName, null);
            return Answer<T>(className + "." + fieldName);
        }

        public void Set<T>(string fieldName, T value)
        {
            Record(className + "." + fieldName + " = " + (value == null ? "null" : value.ToString()), null);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Get<T>(fieldName);
        }

        public void SetStatic<T>(string fieldName, T value)
        {
            Set(fieldName, value);
        }

        /// <summary>
        /// Does nothing in this stub; Unity's Dispose releases the Java object reference.
        /// </summary>
        public void Dispose()
        {
        }

        static T Answer<T>(string name)
        {
            lock (calls)
            {
                if (answers.Remove(name, out object set))
                {
                    return (T)set;
                }
            }
            // With no answer set, a request for an AndroidJavaClass or AndroidJavaObject gets a
            // new object named after the call, where Unity returns whatever the Java call gives.
            if (typeof(T) == typeof(AndroidJavaClass))
            {
                return (T)(object)new AndroidJavaClass(name);
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(name, true);
            }
            return default(T);
        }

        static void Record(string name, object[] args)
        {
            string line = args == null ? name : name + "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")";
            lock (calls)
            {
                calls.Add(line);
            }
        }
    }
}
