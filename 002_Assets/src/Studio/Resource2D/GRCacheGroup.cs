/*
 * Keeps resources newest-last; each Add moves its resource to the end, then walks back from it
 * adding image RamCost and releases every older entry once the sum passes ramCostLimit.
 */
using System.Collections.Generic;

namespace Studio.Resource2D
{
    /// <summary>Resources kept in RAM together: when their images cost more than ramCostLimit, the oldest are let go (back to Free).</summary>
    public class GRCacheGroup
    {
        public string id;
        public int ramCostLimit;

        private readonly List<AGameResource> _resources = new List<AGameResource>();

        public void Add(AGameResource resource)
        {
            // Remove then Add moves a resource already present to the newest end instead of
            // listing it twice.
            _resources.Remove(resource);
            _resources.Add(resource);
            int cost = 0;
            for (int i = _resources.Count - 1; i >= 0; i--)
            {
                GRImage image = _resources[i] as GRImage;
                // Non-image resources add no cost, so a text entry is released only when it is
                // older than the point where images pass the limit.
                cost += image != null ? image.RamCost : 0;
                // The newest entry is never released, even alone over the limit. With limit 100
                // and costs 30, 50, 40 (oldest first), the sums are 40, 90, 120, so the 30 is
                // released.
                if (cost > ramCostLimit && i < _resources.Count - 1)
                {
                    Release(_resources[i]);
                    _resources.RemoveAt(i);
                }
            }
        }

        private static void Release(AGameResource resource)
        {
            resource.status = GRIStatus.Free;
            GRText text = resource as GRText;
            if (text != null)
                text.Text = null;
            GRImage image = resource as GRImage;
            if (image != null)
            {
                image.Texture = null;
                image.ByteDatas = null;
            }
        }
    }
}
