/*
 * Shows the player's amount of the currency chosen by Unit, formatted as money, and refreshes it
 * on enable and whenever UpdateStatus is called. The plus button opens the gem view only for Gold
 * and Diamond.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
	public class BCChargeBarView : MonoBehaviour
	{
		public EnumChargeUnit Unit;
		public Text txtValue;
		public Button PlusButton;
		private void OnEnable()
		{
			UpdateStatus();
		}

		void Awake()
		{
			BCUtils.AddClickListener(PlusButton, "Charge", OnClickPlus);
		}

		public void UpdateStatus()
		{
			var value = BCModel.Api.Player.InfoBase.GetCurencyFromType(Unit);
			txtValue.text = value.ToMoneyFormat();
		}

		public void OnClickPlus()
		{
			if(Unit == EnumChargeUnit.Gold || Unit == EnumChargeUnit.Diamond){
				BCSound.Api.PlaySound("button3");
				BCGameController.Api.ShowGemView(Unit);
			}
		}
	}
}
