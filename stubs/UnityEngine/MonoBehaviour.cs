// Stand-in for UnityEngine's MonoBehaviour, coroutines and yield instructions (the Unity engine is
// not on this machine). The frame loop that drives them is in StandInEngine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed, Child }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal Wait wait;
        internal int frame;
        internal double until;
        /// <summary> The coroutine waiting for this one to finish. </summary>
        internal Coroutine waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<KeyValuePair<string, double>> invokes = new List<KeyValuePair<string, double>>();

        /// <summary> Runs the routine to its first yield now; it stops when the object turns inactive. </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            StandInEngine.coroutines.Add(c);
            StandInEngine.Step(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in StandInEngine.coroutines)
            {
                if (c.owner == (object)this)
                {
                    c.done = true;
                }
            }
        }

        /// <summary> Calls the method of that name after the delay in scaled time, even on an inactive object. </summary>
        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<string, double>(methodName, Time.now + time));
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }

        public bool IsInvoking(string methodName)
        {
            return invokes.Exists(x => x.Key == methodName);
        }
    }
}
