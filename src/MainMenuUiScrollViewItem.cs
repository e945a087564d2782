using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One entry of a generated list: a click makes it the list's selection, and its mark shows while it is selected.
/// </summary>
public class MainMenuUiScrollViewItem : MonoBehaviour, IPointerClickHandler
{
    public GameObject _selectedMark;

    private bool _isSelected;

    public bool IsSelected
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
            _selectedMark.SetActive(value);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MainMenuUiScrollViewBehaviour list = GetComponentInParent<MainMenuUiScrollViewBehaviour>();

        if (list != null)
        {
            list.SelectScrollViewitem(this);
        }
    }
}
