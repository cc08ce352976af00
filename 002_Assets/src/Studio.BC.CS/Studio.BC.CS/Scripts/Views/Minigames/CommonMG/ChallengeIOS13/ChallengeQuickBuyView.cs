/*
 * Fills a quick-buy popup for challenge or tournament play from a list of buy-more packages. It
 * picks the package at the index held in BCConfig.Api.M_ChallengeQuickBuyNumber. InitQuickBuy
 * shows one of three layouts: an out-of-purchases message, a VIP-required message, or the
 * package's cost, currency icon and reward. The purchase and quit buttons go to the challenge or
 * tournament controller, depending on the current game state. All three button handlers close the
 * view afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
	public class ChallengeQuickBuyView : BaseView
	{
		public Button CloseButton;
		public Button QuitButton;
		public Button PurchaseButton;
		public Text BuyMoreText;
		public Text CostText;
		public ImageUIHelper CostCurrency;
		public Text GoldReceiveText;
		public GameObject CurrencyGo;

		private Action _onCloseAction;

		public void InitQuickBuy(List<BuyMoreData> buyMoreListData, bool isUseAmmo, Action onCloseAction = null)
		{
			BuyMoreData suitablePackage = null;
			_onCloseAction = onCloseAction;

			// A package is chosen only when the index lies in 0..Count-1. With four packages and
			// the number at 1, package 1 is chosen; a number of 4 or -1 leaves it null, which
			// gives the out-of-purchases layout.
			if (buyMoreListData.Count > BCConfig.Api.M_ChallengeQuickBuyNumber && BCConfig.Api.M_ChallengeQuickBuyNumber >= 0)
			{
				suitablePackage = buyMoreListData[BCConfig.Api.M_ChallengeQuickBuyNumber];
			}

			if (suitablePackage == null)
			{
				string outOfQuickBuyNumberText = LanguageManager.api.GetKey("ID_GUI_OUT_OF_QUICK_BUY_NUMBER");

				PurchaseButton.gameObject.SetActive(false);
				CurrencyGo.SetActive(false);
				CostText.gameObject.SetActive(false);
				GoldReceiveText.gameObject.SetActive(false);

				BuyMoreText.text = outOfQuickBuyNumberText;
				return;
			}

			// A player below the package's RequireVIP sees only a message naming the required VIP
			// level. Whether the wording is for ammo or gold is decided by
			// BCConfig.Api.GameBattleData.isUseAmmo.
			if (BCModel.Api.Player.InfoBase.VIPLevel < suitablePackage.RequireVIP)
			{
				string vipRequireMessage = string.Empty;

				PurchaseButton.gameObject.SetActive(false);
				CurrencyGo.SetActive(false);
				CostText.gameObject.SetActive(false);
				GoldReceiveText.gameObject.SetActive(false);

				if (BCConfig.Api.GameBattleData.isUseAmmo)
				{
					vipRequireMessage = LanguageManager.api.GetKey("UI_GUI_CHALLENGE_QUICK_BUY_AMMO_VIP_REQUIRE", new string[]{suitablePackage.RequireVIP.ToString()});
				}
				else
				{
					vipRequireMessage = LanguageManager.api.GetKey("UI_GUI_CHALLENGE_QUICK_BUY_GOLD_VIP_REQUIRE", new string[]{suitablePackage.RequireVIP.ToString()});
				}

				BuyMoreText.text = vipRequireMessage;
				return;
			}

			// Remaining purchases, counting the chosen one: four packages with the number at 1
			// give 3.
			int buyLeft = buyMoreListData.Count - BCConfig.Api.M_ChallengeQuickBuyNumber;

			DebugX.Log(suitablePackage.TimeBuy + ": " + BCConfig.Api.M_ChallengeQuickBuyNumber);

			if (buyLeft > 0)
			{
				string buyLeftMessage = string.Empty;
				string costMessage = string.Empty;
				string receiveMessage = string.Empty;

				CurrencyGo.SetActive(true);
				PurchaseButton.gameObject.SetActive(true);
				CostText.gameObject.SetActive(true);
				GoldReceiveText.gameObject.SetActive(true);

				// isUseAmmo decides whether the reward shown is BulletReceive or
				// GoldBattleReceive; the cost line uses the same key in both cases.
				if (isUseAmmo)
				{
					buyLeftMessage = LanguageManager.api.GetKey("ID_GUI_CHALLENGE_QUICK_BUY_BUY_AMMO_LEFT", new string[]{buyLeft.ToString()});
					costMessage = LanguageManager.api.GetKey("ID_GUI_CHALLENGE_QUICK_BUY_COST", new string[]{suitablePackage.Cost.ToString()});
					receiveMessage = LanguageManager.api.GetKey("ID_GUI_CHALLENGE_QUICK_BUY_AMMO_RECEIVE", 
						new string[]{suitablePackage.BulletReceive.ToString()});
				}
				else
				{
					buyLeftMessage = LanguageManager.api.GetKey("ID_GUI_CHALLENGE_QUICK_BUY_BUY_GOLD_LEFT", new string[]{buyLeft.ToString()});
					costMessage = LanguageManager.api.GetKey("ID_GUI_CHALLENGE_QUICK_BUY_COST", new string[]{suitablePackage.Cost.ToString()});
					receiveMessage = LanguageManager.api.GetKey("ID_GUI_CHALLENGE_QUICK_BUY_GOLD_RECEIVE", 
						new string[]{suitablePackage.GoldBattleReceive.ToString()});
				}

				BuyMoreText.text = buyLeftMessage;
				CostText.text = costMessage;
				// The currency icon sprite name is the package's CostCurrency value with the
				// h_icon_ prefix.
				CostCurrency.SetSprite("h_icon_" + suitablePackage.CostCurrency);
				GoldReceiveText.text = receiveMessage;
			}
			else
			{
				string outOfQuickBuyNumberText = LanguageManager.api.GetKey("ID_GUI_OUT_OF_QUICK_BUY_NUMBER");

				PurchaseButton.gameObject.SetActive(false);
				CurrencyGo.SetActive(false);

				BuyMoreText.text = outOfQuickBuyNumberText;
			}
		}

		/// <summary>
		/// Pads with spaces; a string whose length is already at least stringSize comes back
		/// unchanged. The inclusive loop appends stringSize - Length + 1 spaces, so "ab" with size
		/// 4 becomes five characters long.
		/// </summary>
		private string ReSizeString(string stringtext, int stringSize)
		{
			if (stringtext.Length >= stringSize)
			{
				return stringtext;
			}

			string tempString = stringtext;

			for (int i = stringtext.Length; i <= stringSize; i++)
			{
				tempString += " ";
			}

			return tempString;
		}

		/// <summary>
		/// Runs the callback given to InitQuickBuy, if there is one, before closing.
		/// </summary>
		public void OnCloseButtonClick()
		{
			if (_onCloseAction != null)
			{
				_onCloseAction.Invoke();
			}

			Close();
		}

		public void OnQuitButtonClick()
		{
			BCSound.Api.PlaySound("button3");

			// When neither challenge nor tournament state is active, quitting only closes the
			// view.
			if (BCConfig.Api.ChallengeGameState())
			{
				BCChallengeController.Api.QuitBattleChallenge();
			}
			else if (BCConfig.Api.TournamentGameState())
			{
				BCTournamentController.Api.QuitBattleTournament();
			}

			Close();
		}

		public void OnPurchaseButtonClick()
		{
			BCSound.Api.PlaySound("button3");

			// Sends the quick-buy command to the controller of the current mode; the view closes
			// at once without waiting for a result.
			if (BCConfig.Api.ChallengeGameState())
			{
				BCChallengeController.Api.CmdQuickBuy();
			}
			else if (BCConfig.Api.TournamentGameState())
			{
				BCTournamentController.Api.CmdQuickBuy();
			}

			Close();
		}
	}
}
