// Stand-in for Unity's AndroidJavaObject: there is no Java VM off Android, so, as in Unity there,
// creating one throws.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new NotSupportedException("AndroidJavaObject " + className + ": Java is only available on Android");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw new NotSupportedException("AndroidJavaObject." + methodName + ": Java is only available on Android");
        }
    }
}
