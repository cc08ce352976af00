/*
 * Sets up and swaps a player's gun at a desk station. Init leaves stations below 2 unrotated and
 * turns the others 180 degrees. ChangeGunInBattle applies speed and bounce bonuses for the local
 * player and loads the new gun prefab asynchronously. When the prefab arrives, the bullet point
 * and effect move from the old gun, which is destroyed. The label, animator, pooled bullet and net
 * prefabs and the station layout rects are then refreshed.
 */
namespace Studio.BC
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class BCGun : MonoBehaviour
    {
        public BCUserInDesk UserInDesk;
        public GameObject GunObject;
        public Transform WingContainer;
        public Text GoldGunText;
        public Animator GunAnimator;
        public BulletMultipleInfo CurrentBulletMultiple;
        public GunSkinInfo CurrentGunSkinInfo;
        public BCLockFish LockFish;
        public Transform BulletPosition;
        private const string GUN_SHOT_ANIM = "g_1_fire";
        private Animation _gunAnimation;
        private Transform _bulletPosTransform;
        private Outline _outline;
        private bool _isMine;

        public void Init(int stationId, bool isMine, BulletMultipleInfo bulletMultiple, GunSkinInfo gunSkinInfo, BCUserInDesk userInDesk)
        {
            this.UserInDesk = userInDesk;
            this._isMine = isMine;
            this.LockFish = this.GetComponent<BCLockFish>();
            this._gunAnimation = this.GetComponent<Animation>();
            this.GunObject.SetActive(true);
            this.GunAnimator = this.GunObject.GetComponent<Animator>();
            if (stationId < 2)
            {
                this.GunObject.transform.localEulerAngles = Vector3.zero;
            }
            else
            {
                this.GunObject.transform.localEulerAngles = new Vector3(0, 0, 180);
            }
            this.CurrentBulletMultiple = bulletMultiple;
            this.ChangeGunInBattle(stationId, bulletMultiple, gunSkinInfo);
        }

        public void ChangeGunInBattle(int stationId, BulletMultipleInfo bulletMultiple, GunSkinInfo gunInfo)
        {
            // The compare is by reference. Init assigns the multiple before calling, so its first
            // call proceeds only when the skin differs.
            if (this.CurrentBulletMultiple == bulletMultiple && this.CurrentGunSkinInfo == gunInfo)
            {
                return;
            }
            if (this._isMine)
            {
                // Only the local player's gun sets the shared bullet speed and bounce under the
                // GUN source; speed is set only when the gun base lists a gun_speed property.
                GunKindInfo gunInfoBase = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(gunInfo.ID);
                Dictionary<string, object> gunPropertyDict = gunInfoBase.Properties;
                if (gunPropertyDict != null && gunPropertyDict.ContainsKey("gun_speed"))
                {
                    float gunSpeed = gunPropertyDict.Get<float>("gun_speed", true);
                    BCConfig.Api.AddGunBulletSpeed(EnumGunSpeedSource.GUN, gunSpeed);
                }
                BCConfig.Api.AddGunBulletBounce(EnumGunBounceSource.GUN, gunInfoBase.Bounce);
            }
            this.CurrentGunSkinInfo = gunInfo;
            // The old gun stays hidden until the new prefab arrives.
            this.GunObject.SetActive(false);
            BCCache.Api.GetGunPrefabAsync(gunInfo.AvatarID, (prefab) =>
            {
                // A newer change may have replaced the skin while this load was pending, so stale
                // results are dropped by comparing avatar IDs.
                if (gunInfo.AvatarID != this.CurrentGunSkinInfo.AvatarID)
                {
                    return;
                }
                GameObject gun = Instantiate(prefab, this.transform);
                gun.name = gunInfo.AvatarID;
                // The new gun copies the old one's rotation, and the BulletPos and Effect children
                // are moved onto it before the old object is destroyed, so they survive.
                gun.GetComponent<RectTransform>().rotation = this.GunObject.GetComponent<RectTransform>().rotation;
                Transform tempBulletPos = this.GunObject.transform.Find("BulletPos");
                tempBulletPos.transform.SetParent(gun.transform);
                this.BulletPosition = tempBulletPos;
                this.GunObject.transform.Find("Effect").transform.SetParent(gun.transform);
                Destroy(this.GunObject);
                this.GunObject = gun;
                this.GoldGunText = gun.transform.Find("root/body/Number/Text").GetComponent<Text>();
                this.CurrentBulletMultiple = bulletMultiple;
                this.ChangeGunMultiple(this.CurrentBulletMultiple);
                this.GunAnimator = gun.GetComponent<Animator>();
                this.ChangeBulletInBattle(stationId, gunInfo.BulletID.ToString());
                this.ChangeNetInBattle(stationId, gunInfo.NetID.ToString());
                this.UserInDesk.UserStationController.GunRect = this.GetComponent<RectTransform>();
                this.UserInDesk.UserStationController.GunRootRect = this.GunObject.transform.Find("root").GetComponent<RectTransform>();
                this.UserInDesk.UserStationController.GunGoldTextRect = this.GoldGunText.GetComponent<RectTransform>();
                this.UserInDesk.UserStationController.StationPosInit(this.UserInDesk.UserInfo.StationId);
            });
        }

        private void ChangeBulletInBattle(int stationId, string bulletId)
        {
            BCCache.Api.GetBulletPrefabAsync("bul_" + bulletId, (prefab) =>
            {
                BCObjectPool.Api.ChangeBulletPrefab(stationId, prefab);
            });
        }

        private void ChangeNetInBattle(int stationId, string netId)
        {
            BCCache.Api.GetNetPrefabAsync("web_" + netId, (prefab) =>
            {
                BCObjectPool.Api.ChangeNetPrefab(stationId, prefab);
            });
        }

        public void ChangeGunMultiple(BulletMultipleInfo bulletMultiple)
        {
            // The label is shown even for a null multiple and then keeps its previous text.
            this.GoldGunText.gameObject.SetActive(true);
            if (bulletMultiple != null)
            {
                this.GoldGunText.text = bulletMultiple.Money + string.Empty;
            }
        }

        public void PlayAnimShot()
        {
            this.GunAnimator.SetTrigger("Fire");
        }

        /// <summary>
        /// The cached transform stays valid across gun swaps because the same BulletPos child is
        /// moved to each new gun.
        /// </summary>
        public Vector3 BulletPos()
        {
            if (this._bulletPosTransform == null)
            {
                this._bulletPosTransform = this.GunObject.transform.Find("BulletPos");
            }
            return this._bulletPosTransform.position;
        }

        public Vector3 GetGunPosition()
        {
            return this.transform.position;
        }

        /// <summary>
        /// Same convention as bullets: angle in degrees from +x, offset by -90 so the gun's up axis
        /// points along it.
        /// </summary>
        public void Rotation(float angle)
        {
            this.GunObject.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
        }

    }
}
