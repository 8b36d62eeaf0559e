// Stand-in for the Unity engine (UnityEngine): MonoBehaviour and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // Lifecycle methods (Awake, Start, FixedUpdate, Update, LateUpdate, OnDestroy) are found by
    // reflection and called by Engine.
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool awakeQueued;
        internal bool started;

        // Runs the routine at once up to its first yield.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopAllCoroutines(this);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal object waitingFor;   // the last yielded value
        internal int yieldFrame;
        internal double resumeTime;
        internal bool done;

        internal Coroutine()
        {
        }
    }

    // Waits in scaled game time: with Time.timeScale 0 it never ends.
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
