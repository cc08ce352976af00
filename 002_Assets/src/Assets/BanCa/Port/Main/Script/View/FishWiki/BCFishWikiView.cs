/*
 * Pages through fish wiki entries one at a time. OnEnable rebuilds the list from the cached
 * FishWiki, keeping entries with ShowInWiki, sorts it by Order then FishKind, and shows the first.
 * Next and previous wrap around and call SetData, which fills the texts and loads the 3D prefab
 * asynchronously into fishContainer. _isLoading blocks further page changes until the prefab
 * callback runs, and a 2 s coroutine hides the loading indicator if the load is still pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCFishWikiView : BaseView
    {
        public float Height;
        public float Width;
        public Text2 txtName;
        public Text txtOrder;
        public Text txtGold;
        public Text2 txtDesc;
        public Button btnNext;
        public Button btnPrevious;
        public RectTransform fishContainer;

        private GameObject goFish;
        private bool _isLoading;
        private List<FishWikiData> _items;
        private FishWikiData currentFish;

        private List<FishWikiData> items
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<FishWikiData>();
                }
                return _items;
            }
        }

        private void Awake()
        {
            // Wired in Awake so that each listener is added once per instance rather than on every
            // enable.
            BCUtils.AddClickListener(btnNext, GetType().Name, OnClickNext);
            BCUtils.AddClickListener(btnPrevious, GetType().Name, OnClickPrevious);
        }

        public void OnEnable()
        {
            _isLoading = false;
            items.Clear();
            items.AddRange(BCCache.Api.DataConfig.FishWiki.Values);
            items.RemoveAll(x => !x.ShowInWiki);
            items.Sort((a, b) =>
            {
                if (a.Order.Equals(b.Order))
                {
                    return a.FishKind.CompareTo(b.FishKind);
                }
                return a.Order.CompareTo(b.Order);
            });
            // The list must hold at least one visible fish; an empty list makes this index throw.
            SetData(items[0]);
        }

        private void SetData(FishWikiData data)
        {
            // While a prefab is loading, further requests are dropped rather than queued, so quick
            // repeated clicks are ignored.
            if (_isLoading)
            {
                return;
            }

            _isLoading = true;
            BCViewHelper.Api.ShowLoading();
            StartCoroutine(FishLoadingBugDestroyer());

            Height = data.Size.y;
            Width = data.Size.x;
            currentFish = data;

            txtName.SetLocalize("ID_GUI_FISH_NAME_" + data.FishKind, null);
            txtGold.text = LanguageManager.api.GetKey("ID_GUI_FISH_WIKI_MULTIPLE", new string[] { currentFish.MultipleMin.ToString(), currentFish.MultipleMax.ToString() });
            // Shows the entry's configured Order, not its list position, over the visible count,
            // for example "3/12".
            txtOrder.text = data.Order + "/" + items.Count;
            txtDesc.SetLocalize("ID_GUI_FISH_WIKI_DESC_" + data.DescLocId, null);

            // Destroys the previous model before loading, so only one model sits in the container.
            if (goFish != null)
            {
                Destroy(goFish);
            }

            BCCache.Api.GetFishPrefabAsync(data.Asset3D, (prefab) =>
            {
                // A null prefab leaves the container empty but still clears the loading state.
                if (prefab != null)
                {
                    goFish = Instantiate(prefab);
                    goFish.transform.SetParent(fishContainer, false);
                    Utils.SetLayer(goFish, "FishLobby");
                    float scale = data.WikiScale;
                    goFish.gameObject.SetActive(true);
                    goFish.transform.localScale = new Vector3(scale, scale, scale);
                    goFish.name = data.FishKind.ToString();
                }
                BCViewHelper.Api.HideLoading();
                _isLoading = false;
            });
        }

        /// <summary>
        /// Hides the indicator after 2 s if loading is still pending, but leaves _isLoading set, so
        /// paging stays blocked until the callback runs.
        /// </summary>
        private IEnumerator FishLoadingBugDestroyer()
        {
            yield return new WaitForSeconds(2f);
            if (_isLoading)
            {
                BCViewHelper.Api.HideLoading();
            }
        }

        private void OnClickNext()
        {
            // Finds the current entry with Equals and wraps from the last entry to the first.
            int index = items.FindIndex(x => x.Equals(currentFish));
            if (index < items.Count - 1)
            {
                index++;
            }
            else
            {
                index = 0;
            }
            SetData(items[index]);
        }

        private void OnClickPrevious()
        {
            // Wraps from the first entry to the last.
            int index = items.FindIndex(x => x.Equals(currentFish));
            if (index > 0)
            {
                index--;
            }
            else
            {
                index = items.Count - 1;
            }
            SetData(items[index]);
        }

        public void OnClickClose()
        {
            BCViewHelper.Api.PopupNotify.Hide("FishWikiView");
        }

        public override void OnBackFunction()
        {
            base.OnBackFunction();
            OnClickClose();
        }
    }
}
