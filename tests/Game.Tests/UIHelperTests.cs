/*
 * Tests HorizontalReuseScrollView, which keeps a fixed set of cell objects and moves and renames
 * them as the content scrolls. A 300-wide view with 100-wide cells is built for each test, and the
 * callback records which cell object was last given to each row. Scrolling is done by moving the
 * content and then setting the normalized position. Each check is that every cell is named after
 * its row, sits at 100 times its row and is the object the callback last received for that row.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The UI helpers through their public calls.
/// </summary>
public class UIHelperTests
{
    [Fact]
    public void ReuseScrollViewMovesTheFirstCellToTheEndWhileScrolling()
    {
        var shown = new Dictionary<int, GameObject>();
        var scroll = NewScrollView(shown, out _);
        var first = shown[0];

        // 3 cells fit the view, 4 more wait beside it; scrolling past them brings row 7 in.
        Assert.Equal(7, scroll.content.childCount);
        // At -450 the content has scrolled past four and a half cells, so the first cell is moved
        // to row 7, at x 700.
        scroll.content.localPosition = new Vector3(-450, 0, 0);
        scroll.horizontalNormalizedPosition = 0.6f;

        Assert.Same(first, shown[7]);
        Assert.Equal("7", first.name);
        Assert.Equal(700, first.transform.localPosition.x);
        Object.DestroyImmediate(scroll.gameObject);
    }

    [Fact]
    public void ReuseScrollViewMoveResetPositionAndResetPutEachCellAtItsRow()
    {
        var shown = new Dictionary<int, GameObject>();
        var scroll = NewScrollView(shown, out var view);

        ScrollTo(scroll, -1250);
        // After MoveAt(12), scrolling shows rows 12 to 18, and further scrolling reaches 13 to 19,
        // the last of the 20 rows.
        view.MoveAt(12);
        ScrollTo(scroll, -1200);
        AssertRows(scroll, shown, 12, 18);
        ScrollTo(scroll, -1650);
        AssertRows(scroll, shown, 13, 19);

        // ResetPosition goes back to rows 0 to 6, but Reset keeps the rows of the current scroll
        // position, 3 to 9 here.
        view.ResetPosition();
        AssertRows(scroll, shown, 0, 6);
        ScrollTo(scroll, -450);
        AssertRows(scroll, shown, 1, 7);

        ScrollTo(scroll, -650);
        view.Reset();
        AssertRows(scroll, shown, 3, 9);
        ScrollTo(scroll, -750);
        AssertRows(scroll, shown, 4, 10);
        Object.DestroyImmediate(scroll.gameObject);
    }

    [Fact]
    public void ReuseScrollViewGrownByNewDataPutsItsNewCellsAfterTheOldOnes()
    {
        var shown = new Dictionary<int, GameObject>();
        var scroll = NewScrollView(shown, out var view, 2);

        // Growing from 2 rows to 5 gives 5 cells, fewer than the 7 a full view keeps.
        view.ChangeData(5);

        AssertRows(scroll, shown, 0, 4);
        Object.DestroyImmediate(scroll.gameObject);
    }

    static ScrollRect NewScrollView(Dictionary<int, GameObject> shown, out HorizontalReuseScrollView view, int dataCount = 20)
    {
        var scroll = new GameObject("Scroll", typeof(ScrollRect)).GetComponent<ScrollRect>();
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(300, 100);
        scroll.content = (RectTransform)new GameObject("Content").transform;
        scroll.content.SetParent(scroll.transform, false);
        // The callback keeps only the latest cell for each row index, so a reused cell overwrites
        // the entry of its new row.
        view = new HorizontalReuseScrollView(dataCount, scroll, new GameObject("Cell"), 100, (index, cell) => shown[index] = cell);
        return scroll;
    }

    // A drag toward the end, raising the scroll event every half cell.
    static void ScrollTo(ScrollRect scroll, float x)
    {
        // Steps of 50 from the current x down to and including the target, for example 26 steps
        // from 0 to -1250, or none if the content is already past the target.
        for (float pos = scroll.content.localPosition.x; pos >= x; pos -= 50)
        {
            scroll.content.localPosition = new Vector3(pos, 0, 0);
            scroll.horizontalNormalizedPosition = 0.5f;
        }
    }

    static void AssertRows(ScrollRect scroll, Dictionary<int, GameObject> shown, int first, int last)
    {
        var rows = new List<int>();
        foreach (Transform cell in scroll.content)
        {
            int row = int.Parse(cell.name);
            rows.Add(row);
            Assert.Same(cell.gameObject, shown[row]);
            Assert.Equal(row * 100, cell.localPosition.x);
        }
        // Sorting leaves out the order of the children, so only the set of rows is checked, and it
        // has to be a gapless range.
        rows.Sort();
        Assert.Equal(Enumerable.Range(first, last - first + 1), rows);
    }
}
