/*
 * Fills one achievement row from its data and wires its two buttons back to the owning
 * BCAchievementView, which makes the server calls. The row can be refilled in place: a successful
 * Receive calls SetData again with the server's answer, which updates the progress and the button
 * states.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>One achievement: its icon, name, progress, reward and buttons.</summary>
    public class BCAchievementCellView : MonoBehaviour
    {
        public BCDynamicImage Icon;
        public Text2 Title;
        public Text Progress;
        public Text Rewards;
        public Button ReceiveButton;
        public Button TitleButton;

        public void SetData(AchievementItemData data, BCAchievementView view)
        {
            name = "Achievement_" + data.Id;
            Icon.SetImage(data.Asset);
            Title.SetLocalize("ID_GUI_ACHIEVEMENT_" + data.Id);
            Progress.text = data.Current + "/" + data.Quantity;
            // Each reward item's quantity text, joined with ", ", taken from the config suite
            // named by SuiteCommonId.
            Rewards.text = string.Join(", ", BCCache.Api.DataConfig.GetSuiteCommonRewards(data.SuiteCommonId).Select(x => x.GetQuantityText()));
            // Receiving needs the target reached and no earlier receipt. For example, an
            // unreceived 5/5 enables the button, while 4/5 or a received 5/5 does not.
            ReceiveButton.interactable = data.Current >= data.Quantity && !data.IsReceived;
            // Wearing the achievement as a title needs only the target reached, whether or not its
            // reward was received.
            TitleButton.interactable = data.Current >= data.Quantity;
            BCUtils.AddClickListener(ReceiveButton, "Achievement", () => view.Receive(this, data));
            BCUtils.AddClickListener(TitleButton, "Achievement", () => view.SetTitle(data));
        }
    }
}
