/*
 * Shows a popup built from a GenericMessageBoxDef. Show resolves the Gui from the container, opens
 * the prefab as a popup, then fills in the caption, description and up to two buttons. Listeners
 * are attached once on wake but read the definition only when clicked, so they see what Init
 * stored afterwards. With AutoHide, the box also closes itself on the next single-mode scene load.
 */
using System;
using UnityDI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DraviBex.UI
{
    /// <summary>
    /// A message box shown through the Gui. Pressing a button closes the box and runs that button's action.
    /// </summary>
    public class GenericMessageBoxScreen : MonoBehaviour
    {
        public const string PrefabName = "GenericMessageBoxScreen";

        [SerializeField] private Text _caption;
        [SerializeField] private Text _description;
        [SerializeField] private Button _buttonA;
        [SerializeField] private Text _buttonALabel;
        [SerializeField] private Button _buttonB;
        [SerializeField] private Text _buttonBLabel;

        private Gui _gui;
        private GenericMessageBoxDef _def;

        public static void Show(GenericMessageBoxDef def)
        {
            var gui = ContainerHolder.Container.Resolve<Gui>();
            // A null or empty def.Prefab falls back to PrefabName.
            var screen = gui.Show<GenericMessageBoxScreen>(string.IsNullOrEmpty(def.Prefab) ? PrefabName : def.Prefab, GuiScreenType.POPUP);
            screen.Init(gui, def);
        }

        private void Awake()
        {
            // Awake runs when the popup is instantiated, before Init sets _def. The lambdas
            // therefore read _def at click time, not now.
            _buttonA.onClick.AddListener(() => Press(_def.ButtonAAction));
            _buttonB.onClick.AddListener(() => Press(_def.ButtonBAction));
        }

        private void Init(Gui gui, GenericMessageBoxDef def)
        {
            _gui = gui;
            _def = def;
            _caption.text = def.Caption;
            _description.text = def.Description;
            SetButton(_buttonA, _buttonALabel, def.ButtonALabel, def.ButtonAAction);
            SetButton(_buttonB, _buttonBLabel, def.ButtonBLabel, def.ButtonBAction);

            // Additive scene loads leave the box open. Only a single-mode load closes it.
            if (def.AutoHide)
            {
                SceneManager.sceneLoaded += OnSceneLoaded;
            }
        }

        private static void SetButton(Button button, Text label, string text, Action action)
        {
            // A button shows if it has either a label or an action. A label with a null action
            // gives a button that only closes the box.
            button.gameObject.SetActive(text != null || action != null);
            label.text = text;
        }

        private void Press(Action action)
        {
            // The box closes before the action runs, so the action can open another box.
            _gui.Close(gameObject);
            if (action != null)
            {
                action();
            }
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                _gui.Close(gameObject);
            }
        }

        private void OnDestroy()
        {
            // Removing a handler that was never added does nothing, so this also works when
            // AutoHide was off.
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }
}
