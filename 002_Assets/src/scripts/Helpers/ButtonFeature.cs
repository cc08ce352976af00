/*
 * Makes a game object act as a feature button that reports clicks through OnClickAction. It adds a
 * Button component when none exists and ignores any click that arrives less than one second after
 * the last accepted one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCButtonFeature : MonoBehaviour
    {
        public EnumFeature Feature;
        public Text2 text;

        public System.Action<BCButtonFeature> OnClickAction;

        private Button btn;
        /// <summary>
        /// Seconds since the last accepted click, increased every frame by Update; it starts at 0,
        /// so clicks during the first second of running are also ignored.
        /// </summary>
        private float _delayClick;

        private void Awake()
        {
            if (btn == null)
            {
                this.btn = this.gameObject.GetComponent<Button>();
                if (btn == null)
                {
                    btn = this.gameObject.AddComponent<Button>();
                }
                this.btn.name = this.gameObject.name;
            }

            this.btn.AddClickListener("Main Menu", this.OnClickMe);
        }

        private void Update()
        {
            _delayClick += Time.deltaTime;
        }

        public void ChangeText()
        {
            if (text != null)
            {
                // The localisation key is built from the enum's numeric value, so the key for a
                // feature with value 3 ends in "_3".
                text.SetLocalize("ID_GUI_FEATURE_NAME_" + (int) this.Feature);
            }
        }

        public void OnClickMe()
        {
            if (this.OnClickAction != null && _delayClick >= 1f)
            {
                _delayClick = 0;
                this.OnClickAction(this);
            }
        }
    }
}
