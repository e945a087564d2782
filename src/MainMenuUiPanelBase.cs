/*
 * Base for main menu panels: it finds the menu controller lazily on first use and turns an Escape
 * press into a call to the overridable OnTryReturnByEscape, which does nothing by default.
 */
using UnityEngine;

public class MainMenuUiPanelBase : MonoBehaviour {

	private MainMenuUiBehaviour _manuController;
	public MainMenuUiBehaviour MainMenuUi
	{
		get
		{
			// Searches the scene again whenever the cached controller is null or destroyed.
			if (_manuController == null)
			{
				_manuController = FindObjectOfType<MainMenuUiBehaviour>();
			}
			return _manuController;
		}
	}
	
    protected virtual void LateUpdate()
    {
        // Listen for 'Esc'
        if (Input.GetKeyDown(KeyCode.Escape))
        {
	        OnTryReturnByEscape();
        }
    }

    public virtual void OnTryReturnByEscape()
    {
	    
    }

    public virtual void ReturnBack()
    {
    }
}
