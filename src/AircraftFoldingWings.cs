/*
 * Folds the wings by setting animator layer 6 to full weight, or unfolds them at zero weight.
 * Folding is turned on at Start in the main menu.
 */
using UnityEngine;
public class AircraftFoldingWings : MonoBehaviour 
{
    [Header("Animations")]
    public Animator AnimController;
    bool _folding;

    public bool Folding
    {
        get
        {
            return _folding;
        }

        set
        {
            _folding = value;
            OnFoldingStateChanged(_folding);
        }
    }

    void Start()
    {
        if (Utilities.IsMainMenu())
        {
            Folding = true;
        }
    }
    void OnFoldingStateChanged(bool value)
    {
        if(AnimController == null)
        {
            return;
        }
        AnimController.SetLayerWeight(6, (value ? 1 : 0));
    }
}
