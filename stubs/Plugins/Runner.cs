// Stand-in for the plugins' own frame hooks (DOTween's updater, the SDKs' main-thread callbacks):
// a hidden object whose Update steps the tweens and delivers the services' answers a frame later.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Plugins
{
    internal class Runner : MonoBehaviour
    {
        private static Runner instance;
        private static int frame;
        private static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();

        /// <summary> Runs action in the Update of a later frame than the current one. </summary>
        internal static void Later(Action action)
        {
            Ensure();
            later.Add(new KeyValuePair<int, Action>(frame, action));
        }

        internal static void Ensure()
        {
            if (null == instance)
            {
                GameObject go = new GameObject("[Plugins]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Runner>();
            }
        }

        private void Update()
        {
            List<KeyValuePair<int, Action>> due = later.FindAll(x => x.Key < frame);
            later.RemoveAll(x => x.Key < frame);
            foreach (KeyValuePair<int, Action> item in due)
            {
                try
                {
                    item.Value();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
            DG.Tweening.DOTween.Step(Time.deltaTime);
        }

        private void LateUpdate()
        {
            // Answers queued from here on belong to the next frame.
            frame++;
        }
    }
}
