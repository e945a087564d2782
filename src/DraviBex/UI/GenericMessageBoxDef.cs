using System;

namespace DraviBex.UI
{
    /// <summary>
    /// What a message box shows: a caption, a description and up to two buttons, each shown when it
    /// has a label or an action.
    /// </summary>
    public class GenericMessageBoxDef
    {
        public string Caption;
        public string Description;
        public string ButtonALabel;
        public Action ButtonAAction;
        public string ButtonBLabel;
        public Action ButtonBAction;

        /// <summary>
        /// The box closes by itself when another scene is loaded.
        /// </summary>
        public bool AutoHide;

        /// <summary>
        /// The box's prefab, when it is not the plain one.
        /// </summary>
        public string Prefab;
    }
}
