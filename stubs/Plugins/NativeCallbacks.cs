// Stand-in for the native side's callback timing: plug-in answers run on a later frame, as native callbacks do.
using System;
using System.Collections;

namespace UnityEngine
{
    internal class NativeCallbacks : MonoBehaviour
    {
        static NativeCallbacks runner;

        public static void Later(Action answer)
        {
            if (runner == null)
                runner = new GameObject("NativeCallbacks").AddComponent<NativeCallbacks>();
            runner.StartCoroutine(Run(answer));
        }

        static IEnumerator Run(Action answer)
        {
            yield return null;
            answer();
        }
    }
}
