// Stand-in for the Unity engine (UnityEngine): Time, advanced by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;   // scaled game time since Engine.Reset

        public static float timeScale { get; set; } = 1f;

        // This frame's scaled delta.
        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }
    }
}
