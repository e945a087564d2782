/*
 * Caps a RectTransform's width at 1920, in the editor as well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LimitWidth : MonoBehaviour
{
    [SerializeField] private RectTransform _rectTransform;

    private int _maxWidth = 1920;

    private void Update()
    {
        if (_rectTransform == null)
        {
            return;
        }

        var parent = _rectTransform.parent as RectTransform;
        // A parent 2400 wide gives sizeDelta.x -480, i.e. 1920 when the anchors stretch over the
        // parent; parents up to 1920 wide give 0.
        _rectTransform.sizeDelta = new Vector2(Mathf.Min(_maxWidth - parent.rect.width, 0), _rectTransform.sizeDelta.y);
	}
}
