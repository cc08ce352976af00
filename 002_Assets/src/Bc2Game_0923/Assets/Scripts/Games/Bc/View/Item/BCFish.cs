using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCFish : MonoBehaviour
    {
        protected const string SWIM_STATE = "swim";
        protected const string DEAD_STATE = "die";

        public int FishId;
        public int FishKind;
        public bool IsBoss;
        public bool HasItem;
        public bool HasFishGame;
        public FISH_SIZE FishSize;
        public GameObject FishGoldEffect;
        public Animator AnimatorFish;
        public bool IsPause;
        public FISH_STATE CurrentState;
        public float Speed;

        protected virtual void Update()
        {
            throw new NotImplementedException();
        }

        public void Init(int fishKind, float speed, bool isFlip)
        {
            throw new NotImplementedException();
        }

        protected void Hit()
        {
            throw new NotImplementedException();
        }

        public List<Vector2> GetRect()
        {
            throw new NotImplementedException();
        }

        public BCFishPath GetPathFish()
        {
            throw new NotImplementedException();
        }

        public virtual void PlaySwim()
        {
            throw new NotImplementedException();
        }

        public virtual void PlayDie()
        {
            throw new NotImplementedException();
        }

        public virtual void PlayFun(string stateName)
        {
            throw new NotImplementedException();
        }

        public void PlayBulletHit()
        {
            throw new NotImplementedException();
        }

        public float GetTimeAnimation(string stateName)
        {
            throw new NotImplementedException();
        }

        public void TopFlip(bool isFlip)
        {
            throw new NotImplementedException();
        }

        public void AddFishEffect(SkillItemData skillData)
        {
            throw new NotImplementedException();
        }

        public virtual void Destroy()
        {
            throw new NotImplementedException();
        }
    }
}
