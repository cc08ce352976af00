/*
 * Runs the friends chat panel. Open finds or creates the tab for a friend and selects it. Select
 * shows the lines stored for that friend. Close removes a tab and either selects another or hides
 * the panel. Send posts the trimmed text through BCGameService and also appends it locally.
 * _selected and the per-player line lists in _messages are shared by all of these, so sending
 * needs Open to have selected a tab first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The friends popup's chat: a BCChatTabView per friend, the selected friend's messages and the line to send.</summary>
    public class BCFriendChatView : MonoBehaviour
    {
        public Transform Tabs;
        public BCChatTabView TabPrefab;
        public Text txtMessages;
        public InputField inputMessage;
        public Button SendButton;

        /// <summary>
        /// Lines per friend PlayerId, kept only while this view lives; in this class only
        /// OnClickSend adds to them.
        /// </summary>
        private readonly Dictionary<int, List<string>> _messages = new Dictionary<int, List<string>>();
        private BCChatTabView _selected;

        private void Awake()
        {
            inputMessage.characterLimit = BCConfig.Api.MaxChatMessageLength;
            BCUtils.AddClickListener(SendButton, GetType().Name, OnClickSend);
        }

        public void Open(FriendCellData data)
        {
            gameObject.SetActive(true);
            // Matching on PlayerId makes a second Open for the same friend reuse that friend's tab
            // instead of adding a duplicate.
            var tab = Tabs.GetComponentsInChildren<BCChatTabView>().FirstOrDefault(x => x.Data.PlayerId == data.PlayerId);
            if (tab == null)
            {
                tab = Instantiate(TabPrefab, Tabs);
                tab.name = "Chat_" + data.Nick;
                tab.SetData(data);
                tab.OnClickAction = Select;
                tab.OnClickCloseAction = Close;
            }
            Select(tab);
        }

        private void Select(BCChatTabView tab)
        {
            if (_selected != null)
            {
                _selected.EnableSelected(false);
            }
            _selected = tab;
            tab.EnableSelected(true);
            List<string> lines;
            // A friend with no stored lines gets an empty message box.
            _messages.TryGetValue(tab.Data.PlayerId, out lines);
            txtMessages.text = lines == null ? string.Empty : string.Join("\n", lines);
        }

        private void Close(BCChatTabView tab)
        {
            Destroy(tab.gameObject);
            // Destroy takes effect only at the end of the frame, so the closed tab is still a
            // child here and has to be filtered out by hand.
            var next = Tabs.GetComponentsInChildren<BCChatTabView>().FirstOrDefault(x => x != tab);
            // With no other tab left, the panel clears its selection and hides itself.
            if (next == null)
            {
                _selected = null;
                gameObject.SetActive(false);
            }
            else if (tab == _selected)
            {
                // Closing a background tab leaves the current selection as it is; only closing the
                // selected tab moves the selection.
                Select(next);
            }
        }

        private void OnClickSend()
        {
            var message = inputMessage.text.Trim();
            // Text that is empty after trimming is neither sent nor stored.
            if (message.Length == 0)
            {
                return;
            }
            BCGameService.Api.FriendSendChat(_selected.Data.PlayerId, message);
            List<string> lines;
            if (!_messages.TryGetValue(_selected.Data.PlayerId, out lines))
            {
                lines = _messages[_selected.Data.PlayerId] = new List<string>();
            }
            lines.Add(BCModel.Api.Player.InfoBase.Nick + ": " + message);
            // The history is capped: when MaxChatMessage is 50, adding the 51st line drops the
            // oldest one.
            if (lines.Count > BCConfig.Api.MaxChatMessage)
            {
                lines.RemoveAt(0);
            }
            inputMessage.text = string.Empty;
            // Selecting the same tab again redraws the message box with the new line.
            Select(_selected);
        }
    }
}
