// Stand-in for Unity's UnityEngine.AndroidJavaObject / AndroidJavaClass (no Java VM here).
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A Java object of the Unity player. UnityPlayer's static currentActivity is the game's
    /// activity: it answers hasVideoAds with true and prints every other call (showVideo and the
    /// like); the activity's answer to showVideo arrives later as a SendMessage to Android_video.
    /// </summary>
    public class AndroidJavaObject
    {
        private const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
        private const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";

        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (className == UnityPlayerClass && fieldName == "currentActivity"
                && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(ActivityClass);
            }
            return default(FieldType);
        }

        public void Call(string methodName, params object[] args)
        {
            Print(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            if (className == ActivityClass && methodName == "hasVideoAds" && typeof(ReturnType) == typeof(bool))
                return (ReturnType)(object)true;
            Print(methodName, args);
            return default(ReturnType);
        }

        private void Print(string methodName, object[] args)
        {
            Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
