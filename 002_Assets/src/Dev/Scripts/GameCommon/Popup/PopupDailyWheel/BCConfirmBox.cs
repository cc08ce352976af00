/*
 * Shows a message box whose Init stores a message and two optional callbacks; the confirm or close
 * handler runs its callback, if one was given, and then destroys the box's GameObject, so the box
 * closes after either button.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCConfirmBox : MonoBehaviour
    {
        public Text MessageText;
        private Action _onConfirmAction;
        private Action _onCloseAction;
        
        public void Init(string message, Action onConfirmAction = null, Action onCloseAction = null)
        {
            _onConfirmAction = onConfirmAction;
            _onCloseAction = onCloseAction;
            MessageText.text = message;
        }
        
        public void OnConfirmButtonOnClick()
        {
            _onConfirmAction?.Invoke();
            Destroy(gameObject);
        }

        public void OnCloseButtonOnClick()
        {
            _onCloseAction?.Invoke();
            Destroy(gameObject);
        }
    }
}
