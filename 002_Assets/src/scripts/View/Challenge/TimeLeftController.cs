/*
 * HH:MM:SS countdown clock. InitTimeLeft splits a second count into hour, minute and second
 * fields. Update subtracts frame time from the seconds, borrowing from minutes and then hours, and
 * shows "00:00:00" once all three reach zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class TimeLeftController : MonoBehaviour
    {
        public Text TimeLeftText;

        private float hour;
        private float minute;
        private float second;

        public void InitTimeLeft (long challengeTimeLeft) 
        {
            // Three seconds are added before splitting. For example, 3725 becomes 3728, which
            // gives 1 h, 2 min and 8 s, shown as "01:02:08".
            challengeTimeLeft += 3;
            hour = challengeTimeLeft / 3600;
            challengeTimeLeft %= 3600;
            minute = challengeTimeLeft / 60;
            challengeTimeLeft %= 60;
            second = challengeTimeLeft;

            TimeLeftText.text = ((int)hour).ToString("D2") + ":" + ((int)minute).ToString("D2") + ":" + ((int)second).ToString("D2");
        }

        void Update()
        {
            if (hour > 0 || minute > 0 || second > 0)
            {
                second -= Time.deltaTime;
                if (second <= 0)
                {
                    // With no minutes left, an hour is borrowed. If hours go negative, nothing is
                    // refilled and the next frame shows "00:00:00".
                    if (minute <= 0)
                    {
                        hour --;
                        if (hour >= 0)
                        {
                            minute = 59;
                            second += 60;
                        }
                    }
                    else
                    {
                        minute --;
                        second += 60;
                    }
                }

                TimeLeftText.text = string.Empty + ((int)hour).ToString("D2") + ":" + ((int)minute).ToString("D2") + ":" + ((int)second).ToString("D2");
            }
            else
            {
                TimeLeftText.text = "00:00:00";
            }
        }
    }
}
