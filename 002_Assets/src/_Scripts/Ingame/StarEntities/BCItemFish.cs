/*
 * Keeps this object at a fixed world-space offset from a target transform each frame, and does
 * nothing while no target is set or it is destroyed.
 */
namespace Studio.BC
{
    using UnityEngine;

    public class BCItemFish : MonoBehaviour
    {
        private Transform _fishGo;
        private Vector3 _pos;

        public void Init(Transform fishGo, Vector3 pos)
        {
            this._fishGo = fishGo;
            this._pos = pos;
        }

        private void Update()
        {
            if (this._fishGo != null)
            {
                this.transform.position = this._fishGo.position + this._pos;
            }
        }
    }
}
