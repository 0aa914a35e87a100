// Stand-in for UnityEngine's AndroidJavaObject and AndroidJavaClass (the Unity engine is not on this
// machine): a small device whose activity hands out a vibrator that logs each vibration. Other
// calls are logged and answer the type's default.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private static AndroidJavaObject activity;
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        /// <summary>
        /// Only the activity's getSystemService("vibrator") and a one-argument vibrate do anything
        /// here. Every other call is logged and returns default(ReturnType) instead of reaching
        /// Java as it would in Unity.
        /// </summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object result = null;
            if ("android.app.Activity" == className && "getSystemService" == methodName && "vibrator".Equals(args.FirstOrDefault()))
            {
                result = new AndroidJavaObject("android.os.Vibrator");
            }
            else if ("android.os.Vibrator" == className && "vibrate" == methodName && 1 == args.Length)
            {
                Debug.Log("vibrate " + args[0] + " ms");
            }
            else
            {
                Debug.Log("android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            }
            return result is ReturnType ? (ReturnType)result : default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if ("com.unity3d.player.UnityPlayer" == className && "currentActivity" == fieldName)
            {
                activity = activity ?? new AndroidJavaObject("android.app.Activity");
                return activity is FieldType ? (FieldType)(object)activity : default(FieldType);
            }
            Debug.Log("android: " + className + "." + fieldName);
            return default(FieldType);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
