// Stand-in for the TTBT.DynamicScroller list library: the delegate that gives a scroller its cell count, sizes and cells.
namespace TTBT.DynamicScroller
{
    public interface IDynamicScrollerDelegate
    {
        int GetCellCount(DynamicScroller scroller);
        float GetCellSize(DynamicScroller scroller, int dataIndex);
        DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex);
    }
}
