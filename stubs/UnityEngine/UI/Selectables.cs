// Stand-in for UnityEngine.UI.Selectable, Button, Toggle, ToggleGroup, Slider and InputField: their values and the events that fire when the values change or a click arrives.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool _interactable = true;

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }

        // There is no event system to hold a selection, so selecting changes nothing.
        public virtual void Select()
        {
        }

        // Interactable unless switched off here or by a CanvasGroup on this object or a parent.
        protected bool IsInteractable()
        {
            if (!_interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable())
            {
                _onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        // The enabled toggles, in the order they were enabled: a group's members are those naming it.
        // Kept here rather than in the group, so that cloning a group does not copy its members.
        private static readonly List<Toggle> _enabledToggles = new List<Toggle>();

        private bool _isOn;
        private ToggleGroup _group;
        private ToggleEvent _onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        // Turning a toggle on turns the other toggles of its group off (their events fire first).
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                if (_isOn && _group != null)
                {
                    _group.NotifyToggleOn(this);
                }
                _onValueChanged.Invoke(_isOn);
            }
        }

        // Setting the group leaves the old one; an enabled toggle that is on turns the new group's others off.
        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                _group = value;
                if (_group != null && _isOn && isActiveAndEnabled)
                {
                    _group.NotifyToggleOn(this);
                }
            }
        }

        internal static IEnumerable<Toggle> Members(ToggleGroup group)
        {
            return _enabledToggles.Where(t => t != null && t._group == group);
        }

        private void OnEnable()
        {
            _enabledToggles.RemoveAll(t => t == null);
            _enabledToggles.Add(this);
            if (_group != null && _isOn)
            {
                _group.NotifyToggleOn(this);
            }
        }

        private void OnDisable()
        {
            _enabledToggles.Remove(this);
        }

        // A click flips the toggle; the toggle that is on in a group that does not allow switch-off stays on.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !IsInteractable())
            {
                return;
            }
            if (_isOn && _group != null && !_group.allowSwitchOff)
            {
                return;
            }
            isOn = !_isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        private bool _allowSwitchOff;

        public bool allowSwitchOff
        {
            get { return _allowSwitchOff; }
            set { _allowSwitchOff = value; }
        }

        // The enabled toggles of the group that are on, in the order they were enabled.
        public IEnumerable<Toggle> ActiveToggles()
        {
            return Toggle.Members(this).Where(t => t.isOn);
        }

        public bool AnyTogglesOn()
        {
            return ActiveToggles().Any();
        }

        public void SetAllTogglesOff()
        {
            foreach (Toggle toggle in Toggle.Members(this).ToList())
            {
                toggle.isOn = false;
            }
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in Toggle.Members(this).ToList())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }

        // At start a group that does not allow switch-off gets its first toggle turned on if none is.
        private void Start()
        {
            Toggle first = Toggle.Members(this).FirstOrDefault();
            if (!_allowSwitchOff && first != null && !AnyTogglesOn())
            {
                first.isOn = true;
            }
        }
    }

    public class Slider : Selectable
    {
        private float _minValue;
        private float _maxValue = 1f;
        private float _value;

        public float minValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                this.value = _value;
            }
        }

        public float maxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                this.value = _value;
            }
        }

        // Clamped to minValue..maxValue.
        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp(value, _minValue, _maxValue); }
        }
    }

    public class InputField : Selectable
    {
        [System.Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string _text = "";
        private OnChangeEvent _onValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        // onValueChanged fires when the text changes.
        public string text
        {
            get { return _text; }
            set
            {
                string newText = value ?? "";
                if (newText == _text)
                {
                    return;
                }
                _text = newText;
                _onValueChanged.Invoke(_text);
            }
        }
    }
}
