using UnityEngine;

namespace Studio.BC
{
    public partial class BCViewHelper
    {
        private const string FlyTextPath = "Prefabs/Views/FlyText";

        /// <summary>A message on the system layer that rises by distance and goes after duration seconds.</summary>
        public void ShowFlyText(string message, Color color, int fontSize, float duration, float distance)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>(FlyTextPath), System.transform);
            go.name = "FlyText";
            go.GetComponent<BCFlyText>().SetData(message, color, fontSize);
            LeanTween.move(go, go.transform.position + Vector3.up * distance, duration);
            Destroy(go, duration);
        }
    }
}
