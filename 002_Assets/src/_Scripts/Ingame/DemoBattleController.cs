/*
 * Runs the demo battle. OnEnable registers this instance as Api, seats the player with their
 * active gun, and sets up that gun's skill button. Update fires a bullet toward each tap, at most
 * once per M_BulletDelay. Every bullet fired goes into _bullets: RemoveBullet takes one off the
 * list, and OnDisable destroys any still on it. OnNextGunClick and FireSkill both work from
 * Desk.CurrentGunKindID, so the gun shown, the bullets fired and the skill used always match.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Studio.BC
{
    /// <summary>The demo battle of the Weapon button, with no server: my seat with a gun to try (Next: the guns in turn), shots where I tap
    /// and the gun's skill (GunSkill); Back returns to the lobby.</summary>
    public class DemoBattleController : MonoBehaviour
    {
        /// <summary>
        /// Set on every enable and never cleared, so it points to the last instance that was
        /// enabled.
        /// </summary>
        public static DemoBattleController Api;

        public BCUserInDesk Desk;
        public Transform BulletContent;
        public Transform EffectContent;
        public BCItemSkillController GunSkill;
        /// <summary>Seconds the gun skill's effect shows; the skill cools down as long.</summary>
        public float SkillTime = 3f;

        /// <summary>
        /// Holds the bullets fired in this demo that have not been removed yet.
        /// </summary>
        private readonly List<BCBullet> _bullets = new List<BCBullet>();
        /// <summary>
        /// Measured in realtimeSinceStartup, so the shot delay ignores Time.timeScale.
        /// </summary>
        private float _timeLastShot;

        private void OnEnable()
        {
            Api = this;
            PlayerBaseInfo me = BCModel.Api.Player.InfoBase;
            GunKindInfo gun = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(me.Active_Gun);
            // The seat starts with the gun's first BulletMultiple money value. The active gun must
            // exist in the skins config.
            Desk.Sit(new UserInDeskInfo { UserId = me.PlayerId, Nick = me.Nick, Level = me.Level, Gold = me.Gold, Gem = me.Gem, GunID = gun.ID, BulletMultiple = gun.BulletMultiple[0].Money, WingID = me.Active_Wing }, true);
            SetGunSkill(gun);
        }

        private void OnDisable()
        {
            // The loop walks a copy of the list, so a change to _bullets during Destroy cannot
            // break it.
            foreach (BCBullet bullet in _bullets.ToList())
            {
                bullet.Destroy();
            }
            _bullets.Clear();
        }

        private void Update()
        {
            // A shot needs three things: a press in this frame, a pointer that is not over UI, and
            // at least M_BulletDelay seconds since the last shot. For example, with a delay of 0.2
            // and a last shot at 10.0, a tap at 10.1 is ignored and a tap at 10.25 fires.
            if (!Input.GetMouseButtonDown(0) || EventSystem.current.IsPointerOverGameObject() || Time.realtimeSinceStartup - _timeLastShot < BCConfig.Api.M_BulletDelay)
            {
                return;
            }
            _timeLastShot = Time.realtimeSinceStartup;
            Vector3 direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - Desk.Gun.transform.position;
            // This is the angle in degrees from the +x axis to the tap, measured from the gun. A
            // tap straight above the gun gives 90.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            Desk.Gun.Rotation(angle);
            Desk.Gun.PlayAnimShot();
            GameObject bulletGo = BCObjectPool.Api.GetBullet(0);
            // With worldPositionStays false the bullet takes its local transform under
            // BulletContent. Its world position is then placed at the muzzle.
            bulletGo.transform.SetParent(BulletContent, false);
            bulletGo.transform.position = Desk.Gun.BulletPos();
            bulletGo.SetActive(true);
            BCBullet bullet = bulletGo.GetComponent<BCBullet>();
            bullet.Angle = angle;
            // All fields are set before Init. Demo bullets use the seat's current money value, are
            // owned by the player, and are not locked onto any fish.
            bullet.BulletMultiple = Desk.CurrentBulletMultiple.Money;
            bullet.LockedFishId = 0;
            bullet.IsMine = true;
            bullet.Init(0, Desk.CurrentGunKindID, BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(Desk.CurrentGunKindID).GunRadius);
            _bullets.Add(bullet);
            BCSound.Api.PlaySound("gun_shot");
        }

        public void RemoveBullet(BCBullet bcBullet)
        {
            _bullets.Remove(bcBullet);
        }

        /// <summary>The Next button: the next gun of the config, after the last the first.</summary>
        public void OnNextGunClick()
        {
            List<GunKindInfo> guns = BCCache.Api.DataConfig.Skins.Guns.Values.OrderBy(x => x.ID).ToList();
            // For example, with gun IDs 1, 2 and 5 and the current gun 5, the index is 2 and (2 +
            // 1) % 3 = 0, so gun 1 comes next. A current ID missing from the list gives -1 + 1,
            // which also lands on the first gun.
            GunKindInfo gun = guns[(guns.FindIndex(x => x.ID == Desk.CurrentGunKindID) + 1) % guns.Count];
            Desk.UpdateGunKindID(0, gun.BulletMultiple[0].Money, gun.ID);
            SetGunSkill(gun);
        }

        private void SetGunSkill(GunKindInfo gun)
        {
            GunSkill.SetData(new IngameSkillData { ID = gun.SkillID, SkillType = EnumIngameSkillType.GUN_SKILL });
            GunSkill.ChangeGunSkillIcon(gun.SkillID);
        }

        /// <summary>The gun's skill, tried: its effect (the skill's Asset_Skill) at the gun for SkillTime, while the skill cools down.</summary>
        public void FireSkill()
        {
            if (GunSkill.IsCounting)
            {
                return;
            }
            string effectName = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(Desk.CurrentGunKindID).SkillID).Asset_Skill;
            // The cooldown starts before the effect loads asynchronously, so clicks made during
            // the load are refused by the IsCounting check above.
            GunSkill.Cooldown(SkillTime, null);
            BCObjectPool.Api.GetEffectAsync(effectName, effect =>
            {
                effect.transform.SetParent(EffectContent, false);
                effect.transform.position = Desk.Gun.BulletPos();
                effect.SetActive(true);
                // The effect goes back to the pool after SkillTime, the same length as the
                // cooldown.
                StartCoroutine(BCObjectPool.Api.DelayPushEffect(SkillTime, effectName, effect));
            });
        }

        public void OnBackClick()
        {
            BCViewHelper.Api.ShowBattleDemo(false);
        }
    }
}
