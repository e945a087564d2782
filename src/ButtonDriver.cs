/*
 * Relays a UI click into actions on other objects: an optional named message with one string
 * argument sent to a target, and active-state flips on up to three objects.
 */
using UnityEngine;

public class ButtonDriver : MonoBehaviour
{
	
	public GameObject	_sendTo;
	
	public string		_message;
	public string		_parametr1;

    public bool autoDeactivate;
    public GameObject	autoDeactivateGO;
    public bool autoActivate;
    public GameObject	autoActivateGO;
	
	/// <summary>
	/// Only the value 1 makes OnClick flip the target's active state; the default -1 leaves it
	/// alone.
	/// </summary>
	public int Activate = -1;
	
	void Start ()
	{
	
	}
	
	void OnClick () 
	{
		if(_sendTo != null)
		{
			if(_message != string.Empty)
			{
				_sendTo.SendMessage(_message, _parametr1);
			}
			
			if(Activate == 1)
			{
				_sendTo.active = !_sendTo.active;
				_sendTo.SetActiveRecursively(_sendTo.active);
			}
		}

        if (autoDeactivate)
        {
            // Both auto flags flip the state rather than set it, so a second click reverses the
            // first.
            autoDeactivateGO.active = !autoDeactivateGO.active;
            autoDeactivateGO.SetActiveRecursively(autoDeactivateGO.active);
        }

        if (autoActivate)
        {
            autoActivateGO.active = !autoActivateGO.active;
            autoActivateGO.SetActiveRecursively(autoActivateGO.active);
        }

        
	}
}
