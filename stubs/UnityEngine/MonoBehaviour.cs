// Stand-in for the Unity engine (not Unity's code): the script base class. Its engine methods
// (Awake, Start, Update, ...) are found by name and run by the frame loop in Engine.cs.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, time, 0f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Schedule(this, methodName, time, repeatRate); }

        public void CancelInvoke() { Engine.Unschedule(this, null); }

        public void CancelInvoke(string methodName) { Engine.Unschedule(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartRoutine(this, (IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName); }

        public void StopAllCoroutines() { Engine.StopRoutines(this, null); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal string name;
        internal MonoBehaviour owner;
        internal double wake;
        internal bool dead;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
