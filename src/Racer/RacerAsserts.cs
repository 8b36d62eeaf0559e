/*
 * Static helper whose single float check returns without doing anything.
 */
using Code.Racer;
using UnityEngine;

namespace Racer
{
    public static class  RacerAsserts
    {
        public static void AssertNormalized(float value)
        {
        }
    }
}
