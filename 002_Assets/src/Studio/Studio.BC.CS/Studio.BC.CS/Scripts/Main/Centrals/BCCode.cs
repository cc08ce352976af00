using UnityEngine;

namespace Studio.BC
{
    /// <summary>The developer's keys in the lobby, there with the local resource config only: F2 opens the fish-testing battle (BattleTest).</summary>
    public class BCCode : MonoBehaviour
    {
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.F2))
            {
                BCViewHelper.Api.BattleCanvasGo.SetActive(true);
                BCViewHelper.Api.Main.Hide("Central");
                BCViewHelper.Api.Battle.Show("BattleTest");
            }
        }
    }
}
