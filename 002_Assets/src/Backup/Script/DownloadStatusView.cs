/*
 * Writes boot progress to UI fields assigned on the component: a status line, a clamped percent
 * bar, errors, speed and extraction text. Each setter touches only its own field, so they may be
 * called in any order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The boot screen's status lines and progress bar.</summary>
    public class DownloadStatusView : MonoBehaviour
    {
        public Text StatusText;
        public Slider ProgressSlider;
        public Text ProgressText;
        public Text ErrorText;
        public Text SpeedText;
        public Text ExtractText;

        public void SetDownloadStatus(string status)
        {
            StatusText.text = status;
        }

        /// <summary>progress in 0..1: the slider value and the percent text.</summary>
        public void SetDownloadProgress(float progress)
        {
            // Clamping first keeps the slider and the text in step: 1.3 shows 100%, and 0.456
            // becomes 45.6, rounded to 46%.
            progress = Mathf.Clamp01(progress);
            ProgressSlider.value = progress;
            ProgressText.text = Mathf.RoundToInt(progress * 100f) + "%";
        }

        /// <summary>Shows the error; isClear empties it.</summary>
        public void SetErrorStatus(string error, bool isClear = false)
        {
            ErrorText.text = isClear ? string.Empty : error;
        }

        public void SetSpeedDownload(float speed)
        {
            // Two decimals and no unit: a speed of 1.5 shows as 1.50.
            SpeedText.text = speed.ToString("0.00");
        }

        public void SetExtractStatus(string status)
        {
            ExtractText.text = status;
        }
    }
}
