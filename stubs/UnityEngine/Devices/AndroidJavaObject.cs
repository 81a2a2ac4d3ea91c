// Stand-in for the Unity engine: AndroidJavaObject and AndroidJavaClass (the device bridge, answering for one fixed 1920x1080 display).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>
        /// Unknown names throw KeyNotFoundException here.
        /// </summary>
        private static readonly Dictionary<string, string> Results = new Dictionary<string, string>
        {
            { "currentActivity", "android.app.Activity" },
            { "getWindowManager", "android.view.WindowManager" },
            { "getDefaultDisplay", "android.view.Display" }
        };

        private readonly Dictionary<string, object> _fields = new Dictionary<string, object>();

        /// <summary>
        /// The class name and arguments are ignored, while Unity creates the Java object.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return (FieldType)_fields[fieldName];
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)(object)new AndroidJavaObject(Results[fieldName]);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)(object)new AndroidJavaObject(Results[methodName]);
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "getMetrics")
            {
                var metrics = ((AndroidJavaObject)args[0])._fields;
                metrics["density"] = 3f;
                metrics["densityDpi"] = 480;
                metrics["widthPixels"] = 1920;
                metrics["heightPixels"] = 1080;
                metrics["scaledDensity"] = 3f;
                metrics["xdpi"] = 440f;
                metrics["ydpi"] = 440f;
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
