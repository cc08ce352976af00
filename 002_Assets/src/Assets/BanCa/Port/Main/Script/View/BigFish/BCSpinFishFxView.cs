/*
 * Plays a flying reward effect. Init hides the children, puts the dropped item first, fills the
 * slot images, and once the pooled LuckyFly effect arrives it waits AppearTime and moves to the
 * target. On arrival it removes the fly object, plays the Animation, and after ShowTime returns
 * itself to the pool. Each tween id is stored so that OnDisable can cancel whatever is still
 * pending.
 */
using Studio.BC;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BCSpinFishFxView : MonoBehaviour
{
#pragma warning disable CS0414 // The field 'BCSpinFishFxView.goFxWin' is assigned but its value is never used
    public List<BCDynamicImage> _slotImg;
    public GameObject goFxWin;
#pragma warning restore CS0414 // The field 'BCSpinFishFxView.goFxWin' is assigned but its value is never used
    public ItemData dropItem;
    public float AppearTime = 0.5f;
    public float MovingTime = 1.0f;
    public float ShowTime = 3f;
    public int offsetY = 0;
    private float realMovingTime;

    private List<int> leanTweenId = new List<int>();

    /// <summary>
    /// Cancelling here stops a pooled instance that is disabled midway from moving or pushing
    /// itself to the pool later.
    /// </summary>
    private void OnDisable()
    {
        foreach (var item in leanTweenId)
        {
            LeanTween.cancel(item);
        }
        leanTweenId.Clear();
    }

    public void Init(List<ItemData> data, int idSuiteDropRate, Vector2 targetPos)
    {
        // Hides every direct child whose name differs from this object's name.
        foreach (Transform child in gameObject.transform)
        {
            if (child.name != gameObject.name)
            {
                child.gameObject.SetActive(false);
            }
        }

        gameObject.SetActive(true);

        Vector3 scale = transform.localScale;
        var screenPos = Camera.main.WorldToScreenPoint(targetPos);
        // The value is −1 when the target is in the upper half of the screen. That shifts the
        // target up by offsetY and flips the slot images with a y scale of −1; in the lower half
        // the target shifts down by offsetY. For example, with offsetY 100, an upper-half target
        // at y 300 becomes 400.
        int value = screenPos.y > Screen.height / 2f ? -1 : 1;

        targetPos.y -= offsetY * value;

        leanTweenId.Clear();
        // Moves the dropped item to index 0 in the caller's list so the first slot shows it; if no
        // item matches, the order stays as given and an error is logged.
        dropItem = data.Find(x => x.BaseID == idSuiteDropRate);

        if (dropItem != null)
        {
            data.Remove(dropItem);
            data.Insert(0, dropItem);
        }
        else
        {
            Studio.DebugX.LogError("DropItem is null. BUG");
        }

        // Slots beyond data.Count keep their old image and scale.
        for (int i = 0; i < _slotImg.Count; i++)
        {
            if (i < data.Count)
            {
                _slotImg[i].SetImage(data[i].Asset);
                _slotImg[i].transform.localScale = new Vector3(1, value, 1);
            }
        }

        Vector2 curPos = transform.position;
        float distance = (curPos - targetPos).magnitude;

        // Moving time scales with distance over screen width: a distance of 540 with width 1080
        // and MovingTime 1 gives 0.5 s. A zero distance or a non-positive result falls back to
        // MovingTime.
        realMovingTime = MovingTime;
        if (distance > 0)
        {
            realMovingTime = ((distance / Screen.width) * MovingTime);
        }

        if (realMovingTime <= 0)
        {
            realMovingTime = MovingTime;
        }

        BCObjectPool.Api.GetEffectAsync("LuckyFly", (objLuckyFly) =>
        {
            objLuckyFly.name = "LuckyFly";
            objLuckyFly.transform.SetParent(transform, false);
            objLuckyFly.transform.localPosition = Vector3.zero;
            objLuckyFly.SetActive(true);


            // di chuyển đi tới đích
            var id = LeanTween.delayedCall(AppearTime, () =>
            {
                {
                    var moveId = LeanTween.move(gameObject.gameObject, targetPos, realMovingTime).setOnComplete(() =>
                    {
                        // Vật thể bay đã đến đích. Hủy obj Bay
                        DestroyObject(objLuckyFly.gameObject);

                        gameObject.GetComponent<Animation>().Play();

                        // Show Item, xong liên
                        var xongLienId = LeanTween.delayedCall(ShowTime, () =>
                        {

                            // Destroy trả về Pool, thay vì Destroy nguyên GameObject
                            BCObjectPool.Api.PushEffect(gameObject.name, gameObject);
                            return;
                        });

                        leanTweenId.Add(xongLienId.id);
                    });
                    leanTweenId.Add(moveId.id);
                }
               
            });
            leanTweenId.Add(id.id);

        });                     
    }

    /// <summary>
    /// Returns moving time plus show time; it leaves out AppearTime and any wait for LuckyFly, and
    /// is only meaningful after Init.
    /// </summary>
    public float TotalDelay()
    {
        return realMovingTime + ShowTime;
    }
}
