/*
 * Stores a race duration as whole seconds, with int.MaxValue meaning no time recorded. It formats
 * the duration as mm:ss and compares durations by their seconds.
 */
using System;
using UnityEngine;

namespace Code.Racer
{
    [Serializable]
    public class RaceTime
    {
        /// <summary>
        /// Because unset times hold int.MaxValue, they compare as slower than any real time.
        /// </summary>
        public int seconds = int.MaxValue;

        public RaceTime()
        {
            seconds = int.MaxValue;
        }

        public RaceTime(int sec)
        {
            seconds = sec;
        }

        public RaceTime(float sec)
        {
            // The cast truncates toward zero, so 83.9 seconds becomes 83.
            seconds = (int)sec;
        }

        public override string ToString()
        {
            if (seconds<0  ||  seconds==int.MaxValue)
            {
                return "N/A";
            }

            // Example: 125 seconds gives "02:05". Minutes are not capped, so 6000 seconds gives
            // "100:00".
            int mm = seconds / 60;
            int ss = seconds % 60;
            return string.Format("{0:00}:{1:00}", mm, ss);
        }

        public int Seconds()
        {
            return seconds;
        }

        /// <summary>
        /// These operators read both operands, so a null RaceTime throws NullReferenceException.
        /// </summary>
        public static bool operator >(RaceTime left, RaceTime right)
        {
            return left.seconds > right.seconds;
        }

        public static bool operator <(RaceTime left, RaceTime right)
        {
            return left.seconds < right.seconds;
        }

        public static bool operator >=(RaceTime left, RaceTime right)
        {
            return left.seconds >= right.seconds;
        }

        public static bool operator <=(RaceTime left, RaceTime right)
        {
            return left.seconds <= right.seconds;
        }
    }
}
