using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A selector with a left and a right arrow: steps round its list of entries, shows the selected one's
/// name in its label and tells OnContenChanged of each selection.
/// </summary>
public class ArrowButton : MonoBehaviour
{
    public Text _label;
    public List<ArrowButtonContent> Content = new List<ArrowButtonContent>();
    public Action<ArrowButtonContent> OnContenChanged;

    private int _selected = -1;

    /// <summary>The selected entry; null while none is.</summary>
    public ArrowButtonContent GetSelectedContent()
    {
        return _selected >= 0 && _selected < Content.Count ? Content[_selected] : null;
    }

    /// <summary>Selects the entry; one that is not in the list leaves the selection as it was.</summary>
    public void SelectContent(ArrowButtonContent content)
    {
        Select(Content.IndexOf(content));
    }

    public void SelectFirst()
    {
        Select(0);
    }

    public void SelectLast()
    {
        Select(Content.Count - 1);
    }

    /// <summary>The right arrow: the next entry, the first after the last.</summary>
    public void Next()
    {
        Step(1);
    }

    /// <summary>The left arrow: the previous entry, the last before the first.</summary>
    public void Previous()
    {
        Step(-1);
    }

    private void Step(int direction)
    {
        if (Content.Count > 0)
        {
            Select(_selected < 0 ? (direction > 0 ? 0 : Content.Count - 1) : (_selected + direction + Content.Count) % Content.Count);
        }
    }

    private void Select(int index)
    {
        if (index < 0 || index >= Content.Count)
        {
            return;
        }
        _selected = index;
        _label.text = Content[index].DisplayName;
        if (OnContenChanged != null)
        {
            OnContenChanged(Content[index]);
        }
    }
}
