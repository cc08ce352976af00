/*
 * Shows the player's avatar, nickname, level and VIP level, and refreshes them on enable and on
 * each resource update while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
	public class BCPlayerInfoView : MonoBehaviour
	{
		public Text txtName;
		public Text txtLevel;
		public Text txtVip;
		public BCAvatarView Avatar;
		private void OnEnable()
		{
			BCGameController.Api.OnUpdateUserResources += OnUpdateUserResources;
			UpdateStatus();
		}
		
		/// <summary>
		/// Unsubscribing here keeps the controller's event from calling a disabled view.
		/// </summary>
		private void OnDisable()
		{
			BCGameController.Api.OnUpdateUserResources -= OnUpdateUserResources;
		}

		private void UpdateStatus()
		{
			Avatar.SetData(BCModel.Api.Player.InfoBase);
			txtName.text = BCModel.Api.Player.InfoBase.Nick;
			txtLevel.text = BCModel.Api.Player.InfoBase.Level.ToString();
			txtVip.text = BCModel.Api.Player.InfoBase.VIPLevel.ToString();
		}

		private void OnUpdateUserResources()
		{
			UpdateStatus();
		}
	}
}
