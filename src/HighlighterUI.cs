/*
 * Drives an Animator's "Highlight" bool from a State property, starting from a default set in the
 * inspector.
 */
using UnityEngine;

public class HighlighterUi : MonoBehaviour {
	public bool _stateAsDefault;
	public Animator _animator;
	
	private bool _state;
	public bool State
	{
		get
		{
			return _state;
		}
		set
		{
			if (_state == value)
			{
				return;
			}
			
			_state = value;
			SetHighLight(_state);
		}
	}
	
	/// <summary>
	/// The direct call covers a false default, where the setter returns early because _state
	/// already holds false.
	/// </summary>
	void Start () {
		SetHighLight(_stateAsDefault);
		State = _stateAsDefault;
	}
	
	private void SetHighLight(bool state)
	{
		if (_animator == null)
		{
			return;
		}

		_animator.SetBool ("Highlight", state);
	}
}
