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
        private Action _onCLoseAction;
        
        public void Init(string message, Action onConfirmAction = null, Action onCloseAction = null)
        {
            _onConfirmAction = onConfirmAction;
            _onCLoseAction = onCloseAction;
            MessageText.text = message;
        }
        
        public void OnConfirmButtonOnClick()
        {
            _onConfirmAction?.Invoke();
            Destroy(gameObject);
        }

        public void OnCloseButtonOnClick()
        {
            _onCLoseAction?.Invoke();
            Destroy(gameObject);
        }
    }
}
