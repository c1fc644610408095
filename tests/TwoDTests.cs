using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// E6-E10 rest on the 2D canvas' hit test: a wall or sky line ("line" prefab) covers the canvas, yet the EventSystem
// finds it only on its segment; elsewhere the pointer reaches what lies below.
public class TwoDTests
{
    private static GameObject TopHit(Vector2 screenPos)
    {
        var data = new PointerEventData(EventSystem.current);
        data.position = screenPos;
        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        return results.Count > 0 ? results[0].gameObject : null;
    }

    [Fact]
    public void LineTakesThePointerOnlyOnItsSegment()
    {
        var canvas = new GameObject("canvas2d", typeof(RectTransform), typeof(Canvas));
        var background = new GameObject("background", typeof(RectTransform), typeof(Image));
        var backRect = (RectTransform)background.transform;
        backRect.SetParent(canvas.transform);
        backRect.anchorMin = Vector2.zero;
        backRect.anchorMax = Vector2.one;
        backRect.sizeDelta = Vector2.zero;
        backRect.anchoredPosition = Vector2.zero;
        var events = new GameObject("events", typeof(EventSystem));
        try
        {
            // As the "line" prefab holds it (its UIRayCastCollider joins the build with the editor).
            var lineObject = new GameObject("line", typeof(RectTransform), typeof(Image));
            new GameObject("Line", typeof(RectTransform)).transform.SetParent(lineObject.transform);
            var rect = (RectTransform)lineObject.transform;
            rect.SetParent(canvas.transform);
            UILine line = lineObject.AddComponent<UILine>();
            rect.anchoredPosition = Vector2.zero;
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            // From the canvas centre 200 px to the right and up, 12 px wide.
            line.SetLineEndPoint(Vector2.zero, new Vector2(200, 200), 12);

            Vector2 centre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            Assert.Same(line.gameObject, TopHit(centre + new Vector2(100, 104)));
            Assert.Same(background, TopHit(centre + new Vector2(100, 110)));
            Assert.Same(background, TopHit(centre + new Vector2(210, 210)));
        }
        finally
        {
            Object.DestroyImmediate(canvas);
            Object.DestroyImmediate(events);
        }
    }
}
