/*
 * Scrolls broadcast messages from right to left across a strip, handles up to three queue entries
 * per frame and replays each message a configured number of times. Show queues a message, and
 * Update creates a view for the next waiting message, moves the shown ones and recycles views that
 * have left the strip. Game objects are reused through GetBroadcastPrefab and PushBroadcast. Init
 * must run before Show or Update do anything, and _lock guards the shared list between Show and
 * Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCBroadcast : MonoBehaviour
    {
        public RectTransform BroadcastParent;
        public GameObject BroadcastPrefab;
        public Transform Start;
        public Transform End;
        
        /// <summary>
        /// Pairs a queued message with its remaining replay count and, while it is on screen, its
        /// view.
        /// </summary>
        private class BroadcastView
        {
            public int Time;
            public BroadcastInfo Data;
            public RectTransform View;
            
            /// <summary>
            /// Moves the view by distance and returns false once its right edge is more than 10
            /// units left of the parent's origin, using up one replay; for example, x −310 with
            /// width 300 gives −310+300+10 = 0 and keeps moving, while x −311 stops.
            /// </summary>
            public bool CanMove(float distance)
            {
                var pos = View.localPosition;
                pos.x += distance;
                View.localPosition = pos;
                if(pos.x + View.sizeDelta.x + 10 < 0)
                {
                    Time--;
                    return false;
                }
                return true;
            }
            
            public void SetPosX(float x)
            {
                View.localPosition = new Vector3(x, 0, 0);
            }
            
            /// <summary>
            /// Returns the view's right edge, which Update uses as the starting x of the next
            /// message so that messages follow one another.
            /// </summary>
            public float GetPosX()
            {
                return View.localPosition.x + View.sizeDelta.x;
            }
        }

        private List<BroadcastView> _broadcastMessageList;
        /// <summary>
        /// Caps how many list entries Update handles per frame; entries from this index on wait
        /// their turn and are the ones SortBroadcast reorders.
        /// </summary>
        private int _maxBroadcast = 3;
        private List<GameObject> _messagePoolList;
        private readonly object _lock = new object();
        private bool _isInit;
        private float _speed;
        private float _currentPosX;
        private float _posXDefault;
        /// <summary>
        /// The most recently created view; the next message starts just after its right edge, or at
        /// _posXDefault when it is null.
        /// </summary>
        private BroadcastView _lastBroadcastView;

        // Thực hiện di chuyển và Push icon hết thời gian
        private void Update()
        {
            if (_isInit == false)
                return;
            if(this._broadcastMessageList == null)
                return;
        
            //sử dụn lock để bảo vệ gửi lại thông tin koi vào thời điểm update
            lock (_lock)
            {
                var distance = Time.deltaTime * _speed;
                int countShow = 0;
                // i advances only when an item stays; removing an item shifts the next one into
                // slot i, so continue re-reads the same index.
                for (int i = 0; i < this._broadcastMessageList.Count; )
                {
                    if (++countShow > _maxBroadcast)
                        break;
                    var item = this._broadcastMessageList[i];
                    // instance 
                    if (item.View == null)
                    {
                        // At most one view is created per frame, and the loop stops there, so
                        // items after it do not move during that frame.
                        var posX = _lastBroadcastView == null ? _posXDefault : _lastBroadcastView.GetPosX();
                        var viewTemp = InstanceBroadcastGo(item.Data, posX);
                        item.View =  viewTemp.GetComponent<RectTransform>();
                        _lastBroadcastView = item;
                        break;
                    }
                    //cho qua thang nao da ra khoi man hinh
                    if (item.CanMove(-distance) == false)
                    {
                        this._broadcastMessageList.RemoveAt(i);
                        // An item with replays left goes back to the end of the queue; an item at
                        // zero is dropped.
                        if (item.Time > 0)
                        // thực hiện đẩy vào cuối danh sách
                        {
                            _broadcastMessageList.Add(item);
                            SortBroadcast();
                        }

                        // The view returns to the pool and is cleared, so the item gets a fresh
                        // view when it is shown again.
                        PushBroadcast(item.View.gameObject);
                        item.View = null;
                        if (item == _lastBroadcastView)
                        {
                            _lastBroadcastView = null;
                        }
                        continue;
                    }
                    i++;
                }
                // The whole strip hides once no messages remain; Show turns it back on.
                if (_broadcastMessageList.Count == 0)
                {
                    gameObject.SetActive(false);
                }
            
            }
        }

        // Init 
        public void Init()
        {
            if(this._messagePoolList == null)
                this._messagePoolList = new List<GameObject>();
        
            // Re-initialising returns any live views to the pool before the list is replaced,
            // which discards earlier messages.
            if(this._broadcastMessageList != null)
            {
                foreach (var item in _broadcastMessageList)
                {
                    if(item.View != null)
                        PushBroadcast(item.View.gameObject);
                }
            }
            this._broadcastMessageList = new List<BroadcastView>();
            // The distance between the Start and End transforms becomes the x position where a
            // message spawns when no previous view exists.
            _posXDefault = (Start.position - End.position).magnitude;
            _currentPosX = _posXDefault;

            _speed = BCConfig.Api.M_BroadcastSpeed;

            _isInit = true;
        }
    
        public void Show(BroadcastInfo broadcastInfo)
        {
            lock (_lock)
            {
                if (gameObject.activeSelf == false)
                {
                    gameObject.SetActive(true);
                }

                // Time holds the replay count, and CanMove decrements it each time the message
                // scrolls off.
                this._broadcastMessageList.Add(new BroadcastView
                {
                    Time = BCConfig.Api.M_BroadcastMessageLoop,
                    Data = broadcastInfo,
                    View = null
                });
                SortBroadcast();
            }
        }

        private void SortBroadcast()
        {
            // Sorting runs only when the queue holds more than _maxBroadcast + 2 entries (six with
            // the default of 3). The first three entries keep their order, and the rest are
            // swap-sorted into descending Priority.
            if(_broadcastMessageList.Count > _maxBroadcast +2)
            {
                for (int i = _maxBroadcast; i < _broadcastMessageList.Count - 1; i++)
                {
                    for (int j = i + 1; j < _broadcastMessageList.Count; j++)
                    {
                        if (_broadcastMessageList[j].Data.Priority > _broadcastMessageList[i].Data.Priority)
                        {
                            var temp = _broadcastMessageList[i];
                            _broadcastMessageList[i] = _broadcastMessageList[j];
                            _broadcastMessageList[j] = temp;
                        }
                    }
                }
            }
        }

        private GameObject InstanceBroadcastGo(BroadcastInfo broadcastInfo, float posX)
        {
            var broadcastGo = GetBroadcastPrefab();
            broadcastGo.transform.SetParent(BroadcastParent, false);
            broadcastGo.transform.localScale = Vector3.one;
            // The extra 10 units leave a gap after the previous message's right edge.
            broadcastGo.transform.localPosition = new Vector3(posX + 10, 0, 0);
            broadcastGo.SetActive(true);

            var txt = broadcastGo.GetComponent<Text>();
            if (txt != null)
            {
                txt.text = broadcastInfo.Message;
            }
            
            var btnBroadcast = broadcastGo.GetComponent<Button>();
            if (btnBroadcast != null)
            {
                // The link is read once here, and the click handler opens it only when it is
                // non-empty.
                var urlTemp = broadcastInfo.UrlLink;
                btnBroadcast.AddClickListener(this.GetType().Name, () =>
                {
                    if (!string.IsNullOrEmpty(urlTemp))
                    {
                        Utils.OpenURL(urlTemp);
                    }
                });
            }

            // Only messages with a link react to taps; raycasts and the button are disabled when
            // UrlLink is null or empty.
            txt.raycastTarget = string.IsNullOrEmpty(broadcastInfo.UrlLink) == false;
            btnBroadcast.enabled = string.IsNullOrEmpty(broadcastInfo.UrlLink) == false;
            
            return broadcastGo;
        }

        private GameObject GetBroadcastPrefab()
        {
            GameObject broadcastGo = null;
            // Takes the oldest pooled object first and instantiates the prefab only when the pool
            // is empty.
            if (this._messagePoolList.Count > 0)
            {
                broadcastGo = this._messagePoolList[0];
                _messagePoolList.RemoveAt(0);
            }

            if (broadcastGo == null)
            {
                broadcastGo = Instantiate(BroadcastPrefab);
            }

            return broadcastGo;
        }

        private void PushBroadcast(GameObject go)
        {
            // Pooled objects are deactivated but stay parented, and InstanceBroadcastGo reparents
            // and repositions them when they are reused.
            go.SetActive(false);
            this._messagePoolList.Add(go);
        }
    }
}
