using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCViewHelper : MonoBehaviour
    {
        public static BCViewHelper Api;

        public BCViewLayer Main;
        public BCViewLayer Popup;
        public BCViewLayer PopupNotify;
        public BCViewLayer System;
        public BCViewLayer Battle;
        public GameObject BattleCanvasGo;
        public Camera BattleCamera;
        public bool isLoadedIngameResource;

        public static void ShowMessageBoxStatic(string message, Transform parent, Action onClose)
        {
            throw new NotImplementedException();
        }

        public static void LoadScenAddtive(string sceneName)
        {
            throw new NotImplementedException();
        }

        public void ShowLoading()
        {
            throw new NotImplementedException();
        }

        public void HideLoading()
        {
            throw new NotImplementedException();
        }

        public void ShowMessageBox(string message, Action onClose = null)
        {
            throw new NotImplementedException();
        }

        public BCConfirmBox ShowConfirmBox(string message, Action onConfirm = null, Action onClose = null)
        {
            throw new NotImplementedException();
        }

        public void ShowBattle(bool isShow, Action<GameObject> onShowCompleted = null, string stateName = "Central")
        {
            throw new NotImplementedException();
        }

        public void ShowBattleDemo(bool isShow, Action<GameObject> onShowCompleted = null, string stateName = "Central")
        {
            throw new NotImplementedException();
        }

        public void IngameLoadingResource()
        {
            throw new NotImplementedException();
        }

        public void Reset()
        {
            throw new NotImplementedException();
        }

        public void ShowBroadcast(BroadcastInfo info)
        {
            throw new NotImplementedException();
        }

        public void ShowFlyText(string message, Color color, int fontSize, float duration, float distance)
        {
            throw new NotImplementedException();
        }

        public Vector2 GetMainSize()
        {
            throw new NotImplementedException();
        }
    }
}
