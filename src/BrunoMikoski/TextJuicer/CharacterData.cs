/*
 * Holds one character's animation state: when its animation starts, how long it lasts, its index,
 * and its current progress. UpdateTime recomputes Progress, which the vertex modifiers read.
 */
using UnityEngine;

namespace BrunoMikoski.TextJuicer
{
    public struct CharacterData
    {
        private float progress;

        private float startingTime;
        private float totalAnimationTime;
        private int order;
        public float Progress => progress;
        public int Order => order;

        public CharacterData(float startTime, float targetAnimationTime, int targetOrder)
        {
            progress = 0;
            startingTime = startTime;
            // Adding startTime and then subtracting it again leaves just targetAnimationTime,
            // apart from float rounding.
            totalAnimationTime = (startingTime + targetAnimationTime)-startTime;
            order = targetOrder;
        }

        public void UpdateTime(float time)
        {
            if (time < startingTime)
                return;
            
            // Progress is not clamped. With start 1, duration 2 and time 4, progress is 1.5.
            // Before the start time, the previous value is kept.
            progress = ((time - startingTime) / totalAnimationTime);
        }
    }
}
