/*
 * Sends a "ClickButton" analytics event with a "Name" parameter each time its object is clicked.
 * The name comes from the inspector field or, when that is blank, from the first child Text of the
 * Button or Toggle on the same object, read once in Awake. Button and Toogle look up their
 * components lazily and cache them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Analytics helper script for analysis UI buttons
/// </summary>
/// <remarks>
/// Attach to GameObject that has Button or UIButton script to track it UI analytitcs
/// </remarks>
public class AnalyticsButton : MonoBehaviour, IPointerClickHandler
{
    [Header("*Optionaly* name for analytics")]
	public string _buttonAnalyticsName;
	private Button _button;
    private Toggle _toggle;

	private Button Button
	{
		get 
		{
			// The lookup repeats on every access while the result is null, so an object with no
			// Button searches again each time.
			if(_button == null)
			{
				_button = gameObject.GetComponentSafe<Button>();
			}
			return _button;
		}
	}

    private Toggle Toogle
    {
        get
        {
            if (_toggle == null)
            {
                _toggle = gameObject.GetComponentSafe<Toggle>();
            }
            return _toggle;
        }
    }
	void Awake()
	{
		// A name set in the inspector wins, and the Text lookup only fills a blank one.
		if (!string.IsNullOrEmpty (_buttonAnalyticsName))
			return;
		if (Button == null && Toogle == null)
			return;
        // When both controls exist, the Button's label is used.
        Component source = Button != null ? (Component)Button : Toogle;
        Text text = source.transform.GetComponentInChildren<Text>();
		if (text != null)
		{
            _buttonAnalyticsName = text.text;
		}
	}

	public void OnPointerClick(PointerEventData evd)
	{
		
		// A missing name or control surfaces as an exception on the click instead of a silently
		// dropped event.
		if (string.IsNullOrEmpty(_buttonAnalyticsName))
			throw new NullReferenceException("No analytics name for button");
		if(Button == null && Toogle == null)
			throw new NullReferenceException("No button for analytics");
		AnalyticsBehaviour analytics = AnalyticsBehaviour.Instance;
		// Without a live AnalyticsBehaviour, the click is dropped without error.
		if (analytics != null)
		{
			Dictionary<string,object> eventParams = new Dictionary<string, object>();
			eventParams.Add(AnalyticsBehaviour.ANALYTICS_BUTTON_NAME_EVENT,_buttonAnalyticsName);
			analytics.AddEvent(AnalyticsBehaviour.ANALYTICS_CLICK_BUTTON_EVENT,eventParams);
		}
	}
}
