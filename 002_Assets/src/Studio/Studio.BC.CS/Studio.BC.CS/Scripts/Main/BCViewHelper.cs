/*
 * Gives scripts one entry point to the UI layers (Main, Popup, PopupNotify, System, Battle)
 * through the static Api set in Awake. It swaps between the main views and the battle screen,
 * preloading battle resources the first time. It spawns message boxes, confirm boxes, broadcasts
 * and fly text from Resources prefabs on the System layer. It keeps a stack of open views that the
 * Escape key closes from the top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Studio.BC
{
    public class BCViewHelper : MonoBehaviour
    {
        /// <summary>
        /// Set by Awake; every static use, such as LoadSceneAdditive, needs it set.
        /// </summary>
        public static BCViewHelper Api;

        public BCViewLayer Main;
        public BCViewLayer Popup;
        public BCViewLayer PopupNotify;
        public BCViewLayer System;
        public BCViewLayer Battle;
        public GameObject BattleCanvasGo;
        public Camera BattleCamera;
        /// <summary>
        /// Set once the battle resources are preloaded; ShowBattle preloads while it is false.
        /// </summary>
        public bool isLoadedIngameResource;

        private const string MessageBoxPath = "Prefabs/Views/MessageBox";
        private const string ConfirmBoxPath = "Prefabs/Views/ConfirmBox";
        private const string LoadingViewName = "Loading";
        private const string IngameLoadingPath = "Prefabs/Views/IngameLoading";
        private const string BroadcastPath = "Prefabs/Views/Broadcast";
        private const string FlyTextPath = "Prefabs/Views/FlyText";

        /// <summary>
        /// Non-null once preloading has started; with the flag above it keeps to a single loader.
        /// </summary>
        private BCIngameLoading _ingameLoading;
        private BCBroadcast _broadcast;

        // Open views of the stacking layers, the last opened on top: the back key closes the top one.
        private readonly List<BaseView> _backViews = new List<BaseView>();

        private void Awake()
        {
            Api = this;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && _backViews.Count > 0)
            {
                // Only calls the top view's back handler; removing it from the stack is left to
                // RemoveBackView.
                _backViews[_backViews.Count - 1].OnBackFunction();
            }
        }

        internal void AddBackView(BaseView view)
        {
            // Removing first moves a view already listed to the top without a duplicate: [A, B]
            // plus A gives [B, A].
            _backViews.Remove(view);
            _backViews.Add(view);
        }

        internal void RemoveBackView(BaseView view)
        {
            _backViews.Remove(view);
        }

        /// <summary>
        /// Static, so it can show a box under any parent; the copy is renamed to the prefab's name
        /// and put last so it draws on top.
        /// </summary>
        public static void ShowMessageBoxStatic(string message, Transform parent, Action onClose)
        {
            GameObject prefab = Resources.Load<GameObject>(MessageBoxPath);
            GameObject go = Instantiate(prefab, parent);
            go.name = prefab.name;
            go.transform.SetAsLastSibling();
            go.GetComponent<BCMessageBox>().Init(message, onClose);
        }

        public static void LoadSceneAdditive(string sceneName)
        {
            // The prefab named after the scene is spawned once the additive load completes; with
            // no such prefab nothing more happens.
            AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            operation.completed += (op) =>
            {
                GameObject prefab = Resources.Load<GameObject>("Prefabs/" + sceneName);
                if (prefab == null)
                {
                    return;
                }
                GameObject root = Instantiate(prefab);
                root.name = prefab.name;
                if (sceneName == "BC2D")
                {
                    // For BC2D the login view opens, which needs Api set by then.
                    Api.Main.Show("Login");
                }
            };
        }

        public void ShowLoading()
        {
            System.Show(LoadingViewName);
        }

        public void HideLoading()
        {
            System.Hide(LoadingViewName);
        }

        public void ShowMessageBox(string message, Action onClose = null)
        {
            ShowMessageBoxStatic(message, System.transform, onClose);
        }

        /// <summary>
        /// The box is returned so the caller can adjust it further.
        /// </summary>
        public BCConfirmBox ShowConfirmBox(string message, Action onConfirm = null, Action onClose = null)
        {
            GameObject go = Create(ConfirmBoxPath);
            go.transform.SetAsLastSibling();
            BCConfirmBox confirmBox = go.GetComponent<BCConfirmBox>();
            confirmBox.Init(message, onConfirm, onClose);
            return confirmBox;
        }

        /// <summary>Shows the battle screen in place of the main view stateName (the first time behind the battle preloading), or hides it and shows that view again.</summary>
        public void ShowBattle(bool isShow, Action<GameObject> onShowCompleted = null, string stateName = "Central")
        {
            // First show: the loader is handed this method and its own arguments, so once loading
            // is done ShowBattle runs again with isLoadedIngameResource true and takes the branch
            // below.
            if (isShow && !isLoadedIngameResource)
            {
                IngameLoadingResource();
                _ingameLoading.AfterLoadResourceAction = ShowBattle;
                _ingameLoading.SetAfterLoadResourceParams(isShow, onShowCompleted, stateName);
                _ingameLoading.ShowLoading();
                return;
            }
            if (isShow)
            {
                // The battle canvas is turned on before the view is shown and turned off after it
                // is hidden.
                BattleCanvasGo.SetActive(true);
                Main.Hide(stateName);
                Battle.Show("Battle", onShowCompleted);
            }
            else
            {
                Battle.Hide("Battle");
                BattleCanvasGo.SetActive(false);
                Main.Show(stateName, onShowCompleted);
            }
        }

        /// <summary>Shows the demo battle (no server) in place of the main view stateName, or hides it and shows that view again.</summary>
        public void ShowBattleDemo(bool isShow, Action<GameObject> onShowCompleted = null, string stateName = "Central")
        {
            // The demo needs no preloaded resources, so it skips the loader.
            BattleCanvasGo.SetActive(isShow);
            if (isShow)
            {
                Main.Hide(stateName);
                Battle.Show("BattleDemo", onShowCompleted);
            }
            else
            {
                Battle.Hide("BattleDemo");
                Main.Show(stateName, onShowCompleted);
            }
        }

        /// <summary>Preloads the battle's resources behind the lobby once (BCIngameLoading, its loading screen kept hidden);
        /// isLoadedIngameResource is set when done.</summary>
        public void IngameLoadingResource()
        {
            // Returns if the resources are loaded or loading is in progress, so repeated calls
            // start no second loader.
            if (isLoadedIngameResource || _ingameLoading != null)
            {
                return;
            }
            GameObject prefab = Resources.Load<GameObject>(IngameLoadingPath);
            GameObject go = Instantiate(prefab, transform);
            go.name = prefab.name;
            _ingameLoading = go.GetComponent<BCIngameLoading>();
            // The coroutine runs on the loader's own component.
            _ingameLoading.StartCoroutine(_ingameLoading.LoadResources());
        }

        public void Reset()
        {
            Popup.Hide(false, false);
            PopupNotify.Hide(false, false);
        }

        /// <summary>The broadcast ticker on the System layer, made and started once, scrolls the message.</summary>
        public void ShowBroadcast(BroadcastInfo info)
        {
            // Created and started on first use only, then reused for every later message.
            if (_broadcast == null)
            {
                _broadcast = Create(BroadcastPath).GetComponent<BCBroadcast>();
                _broadcast.Init();
            }
            _broadcast.Show(info);
        }

        /// <summary>A message on the System layer that rises by distance over duration, then goes.</summary>
        public void ShowFlyText(string message, Color color, int fontSize, float duration, float distance)
        {
            GameObject go = Create(FlyTextPath);
            go.GetComponent<BCFlyText>().SetData(message, color, fontSize);
            // Moves from its current world position straight up: distance 100 over duration 1.5
            // lifts it 100 units in 1.5 seconds, then destroys it.
            LeanTween.move(go, go.transform.position + Vector3.up * distance, duration).setOnComplete(() => Destroy(go));
        }

        /// <summary>
        /// Spawns a Resources prefab under the System layer, named like the prefab.
        /// </summary>
        private GameObject Create(string path)
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            GameObject go = Instantiate(prefab, System.transform);
            go.name = prefab.name;
            return go;
        }

        public Vector2 GetMainSize()
        {
            // The Main layer's transform must be a RectTransform.
            return ((RectTransform)Main.transform).rect.size;
        }
    }
}
