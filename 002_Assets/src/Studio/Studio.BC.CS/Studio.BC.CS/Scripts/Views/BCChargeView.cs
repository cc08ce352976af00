/*
 * Keeps four currency bars current by refreshing each non-null bar whenever the user's resources
 * change. It subscribes only while enabled, and on enable it narrows the grid spacing so four
 * cells fit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
	public class BCChargeView : MonoBehaviour
	{
		public BCChargeBarView Gold;
		public BCChargeBarView Diamond;
		public BCChargeBarView Ticket;
		public BCChargeBarView Medal;

		private void OnEnable()
		{
			BCGameController.Api.OnUpdateUserResources += OnUpdateUserResources;
			UpdateSize();
		}

		private void OnDisable()
		{
			BCGameController.Api.OnUpdateUserResources -= OnUpdateUserResources;
		}

		private void UpdateSize()
		{
			GridLayoutGroup myGrid = GetComponent<GridLayoutGroup>();
			if (myGrid == null) return;
			RectTransform rect = GetComponent<RectTransform>();
			// With cell width 200, spacing 40 and a panel 900 wide, the required width is 920, so
			// spacing shrinks to (900 - 800) / 3 ≈ 33.3. Spacing is never widened, and it is left
			// as it is when the panel is narrower than four cells.
			float requireWidth = myGrid.spacing.x * 3 + myGrid.cellSize.x * 4;
			if (rect.rect.size.x < myGrid.cellSize.x * 4) return;
			if (requireWidth > rect.rect.size.x)
			{
				Vector2 spacing = myGrid.spacing;
				spacing.x = (rect.rect.size.x - myGrid.cellSize.x * 4) / 3;
				myGrid.spacing = spacing;
			}

		}

		private void OnUpdateUserResources()
		{
			if (Gold != null)
			{
				Gold.UpdateStatus();
			}

			if (Ticket != null)
			{
				Ticket.UpdateStatus();
			}

			if (Diamond != null)
			{
				Diamond.UpdateStatus();
			}

			if (Medal != null)
			{
				Medal.UpdateStatus();
			}
		}
	}
}
