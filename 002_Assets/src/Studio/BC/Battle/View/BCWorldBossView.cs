/*
 * Shows the next world boss's multiplier range and a countdown. WorldBossInit sets the seconds
 * left and shows the view, and Update then counts down once per frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The next world boss: its multipliers and the time till it comes.</summary>
    public class BCWorldBossView : MonoBehaviour
    {
        public Text TimeText;
        public Text MultipleText;

        private float _timeLeft;

        public void WorldBossInit(float nextBossTime, int bossKind, int multipleMin, int multipleMax)
        {
            _timeLeft = nextBossTime;
            MultipleText.text = "x" + multipleMin + "-" + multipleMax;
            gameObject.SetActive(true);
        }

        private void Update()
        {
            // The count is clamped at zero so it stops at 00:00. Rounding up means 0.2 seconds
            // left shows as 00:01.
            _timeLeft = Math.Max(0f, _timeLeft - Time.deltaTime);
            TimeText.text = TimeSpan.FromSeconds(Math.Ceiling(_timeLeft)).ToString(@"mm\:ss");
        }
    }
}
