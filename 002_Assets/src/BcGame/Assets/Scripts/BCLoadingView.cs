/*
 * Spins the Loading transform about its local z axis every frame and, when Init gets a positive
 * timeout, destroys its own GameObject after that many seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class BCLoadingView : MonoBehaviour
    {
        public Transform Loading;

        public float Timeout;

        private const int Speed = -200;
        private Vector3 _localAngle;

        private void Start()
        {
            _localAngle = Loading.localEulerAngles;
        }

        // Update is called once per frame
        private void Update()
        {
            // Speed is -200, so subtracting it adds 200 degrees per second to z. The angle
            // accumulates in _localAngle, which is seeded once in Start.
            _localAngle.z -= Speed * Time.deltaTime;
            Loading.localEulerAngles = _localAngle;
        }

        /// <summary>
        /// A timeout of zero or less, the default, starts no timer, so this class never destroys
        /// the view.
        /// </summary>
        public void Init(float timeout = 0f)
        {
            Timeout = timeout;
            if (Timeout > 0)
                StartCoroutine(StartLoading());
        }

        private IEnumerator StartLoading()
        {
            yield return new WaitForSeconds(Timeout);
            Destroy(gameObject);
        }
    }
}
