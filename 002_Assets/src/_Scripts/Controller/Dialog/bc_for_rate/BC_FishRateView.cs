/*
 * Shows a dialog image whose sprite loads asynchronously the first time the view is enabled; later
 * enables skip the load and report preload completion at once, and the close button closes the
 * view.
 */
namespace Studio.BC
{
	using UnityEngine;
	using UnityEngine.UI;

	public class BCFishRateView: BaseView
	{
		public Image FishRateImage;

		private bool _hasLoaded = false;

		protected override void OnEnable()
		{
			base.OnEnable();
			if (!this._hasLoaded)
			{
				StartCoroutine(BCResource.Api.LoadAsset2D("he_so_ca", (Sprite sprite) =>
				{
					this.FishRateImage.sprite = sprite;
					this.OnLoadComplete();
				}));
			}
			else
			{
				this.OnLoadComplete();
			}
		}

		private void OnLoadComplete()
		{
			this.OnPreloadComplete();
			this._hasLoaded = true;
		}

		public void OnButtonCloseOnClick()
		{
			this.Close(false, false);
		}
	}
}
