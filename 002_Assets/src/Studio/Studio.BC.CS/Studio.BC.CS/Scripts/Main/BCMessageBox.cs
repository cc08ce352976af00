/*
 * A message popup: Init sets the text and an optional OK callback, and clicking OK destroys the
 * box and then runs that callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCMessageBox : MonoBehaviour
    {
        public Text MessageText;
        private Action _onOkAction;

        public void Init(string message, Action onOkAction = null)
        {
            _onOkAction = onOkAction;
            MessageText.text = message;
        }

        public void OnOkButtonOnClick()
        {
            Destroy(gameObject);
            _onOkAction?.Invoke();
        }
    }
}
