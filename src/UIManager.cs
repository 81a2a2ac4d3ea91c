using System.Collections.Generic;
using UnityEngine;

// Keeps alert canvases in front of the others by sorting order, the newest in front.
public static class UIManager
{
    private const int FrontSortingOrder = 100;

    private static readonly List<Canvas> _frontCanvases = new List<Canvas>();

    public static void SetToFront(Canvas canvas)
    {
        _frontCanvases.Remove(canvas);
        _frontCanvases.Add(canvas);
        UpdateSortingOrders();
    }

    public static void Remove(Canvas canvas)
    {
        _frontCanvases.Remove(canvas);
        UpdateSortingOrders();
    }

    private static void UpdateSortingOrders()
    {
        // Canvases destroyed without Remove are dropped too.
        _frontCanvases.RemoveAll(c => c == null);
        for (int i = 0; i < _frontCanvases.Count; i++)
        {
            _frontCanvases[i].sortingOrder = FrontSortingOrder + i;
        }
    }
}
