using System.Collections.Generic;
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
        var scroll = new GameObject("Scroll", typeof(ScrollRect)).GetComponent<ScrollRect>();
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(300, 100);
        scroll.content = (RectTransform)new GameObject("Content").transform;
        scroll.content.SetParent(scroll.transform, false);
        var shown = new Dictionary<int, GameObject>();

        new HorizontalReuseScrollView(20, scroll, new GameObject("Cell"), 100, (index, cell) => shown[index] = cell);
        var first = shown[0];

        // 3 cells fit the view, 4 more wait beside it; scrolling past them brings row 7 in.
        Assert.Equal(7, scroll.content.childCount);
        scroll.content.localPosition = new Vector3(-450, 0, 0);
        scroll.horizontalNormalizedPosition = 0.6f;

        Assert.Same(first, shown[7]);
        Assert.Equal("7", first.name);
        Assert.Equal(700, first.transform.localPosition.x);
        Object.DestroyImmediate(scroll.gameObject);
    }
}
