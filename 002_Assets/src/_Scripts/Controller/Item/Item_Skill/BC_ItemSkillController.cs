/*
 * Drives one skill button cell in a dynamic scroller. SetData wires the button's click behaviour
 * according to the skill type. Cooldown starts a real-time countdown that Update draws as a
 * shrinking radial fader, then ends by invoking the stored completion callback. The other methods
 * swap icons, update the quantity label, show a pooled selection effect and toggle the nested
 * extra-skill panel. Container-type cells build their child skill cells through the extra-skill
 * controller and hand the resulting id-to-cell dictionary back to the caller.
 */
namespace Studio.BC
{
    using System;
    using System.Collections.Generic;
    using TTBT.DynamicScroller;
    using UnityEngine;
    using UnityEngine.UI;

    public class BCItemSkillController : DynamicScrollerCellView
    {
        public Action OnCompleteAction;

        public Image Fader;
        public Button ButtonController;
        public Text SkillQuantityText;
        public BCExtraSkillController ExtraSkillController;

        /// <summary>
        /// True while a cooldown runs; Update clears it when the elapsed time reaches the cooldown
        /// length, and keeps the fader empty while it is false.
        /// </summary>
        public bool IsCounting;

        private GameObject _selectedObject;
        /// <summary>
        /// Cooldown length in seconds, plus elapsed seconds measured from _startTime with
        /// Time.realtimeSinceStartup, so the countdown ignores Time.timeScale and pauses.
        /// </summary>
        private float _cooldownTime;
        private float _cooldownDeltaTime;
        private float _startTime;
        private IngameSkillData _data;
        private bool _isActiveExtraSkill;
        private void Update()
        {
            if (this.IsCounting)
            {
                // Example: a 10 s cooldown checked 4 s after it started gives fillAmount 1 - 4/10
                // = 0.6, so the fader shrinks from full to empty.
                this._cooldownDeltaTime = Time.realtimeSinceStartup - this._startTime;
                if (this._cooldownDeltaTime < this._cooldownTime)
                {
                    this.Fader.fillAmount = 1 - (this._cooldownDeltaTime / this._cooldownTime);
                }
                else if (this._cooldownDeltaTime >= this._cooldownTime)
                {
                    // IsCounting is cleared before the callback, so completion fires once; the
                    // callback itself stays stored until the next Cooldown replaces it.
                    this.IsCounting = false;
                    this.OnCompleteAction?.Invoke();
                }
            }
            else
            {
                this.Fader.fillAmount = 0;
            }
        }

        /// <summary>
        /// Stores the data and adds a click listener keyed by this class name; each handled skill
        /// type gets its own button name, and any other skill type leaves the button untouched.
        /// </summary>
        public void SetData(IngameSkillData data, Action<Dictionary<int, BCItemSkillController>> ExtraSkills = null)
        {
            this._data = data;
            switch (data.SkillType)
            {
                case EnumIngameSkillType.GUN_SKILL:
                    this.ButtonController.name = "Skill_Gun";
                    this.ButtonController.AddClickListener(this.GetType().Name, () =>
                    {
                        // Without a battle controller the gun skill runs the demo variant instead
                        // of the skill with this data's ID.
                        if (BCBattleController.Api == null)
                        {
                            SkillController.Api.ActiveDemoSkill();
                        }
                        else
                        {
                            SkillController.Api.ActiveGunSkill(this._data.ID);
                        }
                    });
                    break;
                case EnumIngameSkillType.EFFECT_SKILL_CONTROLLER:
                    this.ChangeItemSkillIcon(data.Asset);
                    this.ButtonController.name = "Skill_Container";
                    this.ButtonController.AddClickListener(this.GetType().Name, this.ExtraButtonOnClick);
                    // Child cells are built only when the container lists items; their id-to-cell
                    // dictionary goes to the optional callback, and the panel starts hidden.
                    if (data.ListSkillItems != null)
                    {
                        Dictionary<int, BCItemSkillController> dict = this.ExtraSkillController.SetData(data.ListSkillItems);
                        ExtraSkills?.Invoke(dict);
                        this.HideExtraButton();
                    }
                    break;
                case EnumIngameSkillType.EFFECT_SKILL:
                    this.ChangeItemSkillIcon(data.Asset);
                    this.ButtonController.name = "Skill_" + this._data.ID;
                    this.ButtonController.AddClickListener(this.GetType().Name, () =>
                    {
                        SkillController.Api.ActiveEffectSkill(this._data.ID);
                    });
                    break;
            }
        }

        public IngameSkillData Data()
        {
            return this._data;
        }

        /// <summary>
        /// Non-positive times are ignored, leaving any running countdown and its callback as they
        /// were; otherwise the countdown restarts at a full fader and replaces any earlier
        /// completion callback.
        /// </summary>
        public void Cooldown(float time, Action onComplete)
        {
            if (time <= 0)
            {
                return;
            }
            this.IsCounting = true;
            this._cooldownDeltaTime = 0;
            this._cooldownTime = time;
            this._startTime = Time.realtimeSinceStartup;
            this.Fader.fillAmount = 1;
            this.OnCompleteAction = onComplete;
        }

        /// <summary>
        /// Seconds left; zero before any cooldown, and zero or slightly negative after one ends,
        /// because elapsed time can overshoot by up to a frame and is no longer updated.
        /// </summary>
        public float CheckSkillCoolDown()
        {
            return this._cooldownTime - this._cooldownDeltaTime;
        }

        /// <summary>
        /// The selection effect arrives asynchronously from the pool and is parented under this
        /// cell with local placement kept.
        /// </summary>
        public void Selected()
        {
            BCObjectPool.Api.GetEffectAsync("fxSkill_selected", (GameObject go) =>
            {
                this._selectedObject = go;
                this._selectedObject.transform.SetParent(base.gameObject.transform, false);
                this._selectedObject.SetActive(true);
            });
            this.enabled = true;
        }

        public void UnSelected()
        {
            if (this._selectedObject != null)
            {
                // Hands the effect back to the pool under its object name.
                BCObjectPool.Api.PushEffect(this._selectedObject.name, this._selectedObject);
            }
            this.enabled = true;
        }

        /// <summary>
        /// A known skill ID above zero enables the button and shows its asset; a known ID of zero
        /// or less shows the asset without touching interactable; an unknown ID disables the button
        /// and shows a fallback group image.
        /// </summary>
        public void ChangeGunSkillIcon(int skillID)
        {
            SkillItemData skillData = null;
            this.gameObject.GetComponent<BCDynamicImage>().Type = EnumDynamicImageType.Skill;
            if (BCCache.Api.DataConfig.SkillInfos.ContainsKey(skillID))
            {
                skillData = BCCache.Api.DataConfig.SkillInfos[skillID];
            }
            if (skillData != null)
            {
                if (skillID > 0)
                {
                    this.gameObject.GetComponent<Button>().interactable = true;
                }
                this.gameObject.GetComponent<BCDynamicImage>().SetImage(skillData.Asset_Skill);
            }
            else
            {
                this.gameObject.GetComponent<Button>().interactable = false;
                this.gameObject.GetComponent<BCDynamicImage>().SetImage("Skill_group_1");
            }
        }

        public void ChangeItemSkillIcon(string skillStr)
        {
            this.gameObject.GetComponent<BCDynamicImage>().Type = EnumDynamicImageType.Skill;
            this.gameObject.GetComponent<BCDynamicImage>().SetImage(skillStr);
        }

        public void SetSkillQuantity(EnumIngameSkillType skillType, int id, int quantity)
        {
            if (this.SkillQuantityText == null)
            {
                return;
            }
            // The previous label is read as one leading character followed by the old count, with
            // 0 when the label is empty.
            string cachedQuantity = "0";
            if (!string.IsNullOrEmpty(this.SkillQuantityText.text))
            {
                cachedQuantity = this.SkillQuantityText.text.Remove(0, 1);
            }
            if (quantity >= 0)
            {
                this.SkillQuantityText.text = "x" + quantity;
                // Floats the change in count at this skill's cell in the battle view; for example,
                // a label of x3 and a new quantity of 5 gives +2.
                SkillController.Api.CreateSkillFloatText(quantity - cachedQuantity.ToInt(), BCBattleController.Api.BattleView.SkillGroupsView.ItemSkillGroups[skillType][id].transform);
            }
            else
            {
                // A negative quantity clears the label and spawns no floating text.
                this.SkillQuantityText.text = string.Empty;
            }
        }

        public void SetSkillQuantityText(string text)
        {
            if (this.SkillQuantityText == null)
            {
                return;
            }
            this.SkillQuantityText.text = text;
        }

        public void ExtraButtonOnClick()
        {
            // Each click flips the panel visibility; the flag flips even when no panel is
            // assigned.
            this._isActiveExtraSkill = !this._isActiveExtraSkill;
            if (this.ExtraSkillController != null)
            {
                this.ExtraSkillController.gameObject.SetActive(this._isActiveExtraSkill);
            }
        }

        public void HideExtraButton()
        {
            this._isActiveExtraSkill = false;
            if (this.ExtraSkillController != null)
            {
                this.ExtraSkillController.gameObject.SetActive(this._isActiveExtraSkill);
            }
        }
    }
}
