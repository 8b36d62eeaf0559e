// Stand-in for the Unity engine (UnityEngine): MonoBehaviour and coroutines.
using System.Collections;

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
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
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
