/*
 * Singleton that holds the cheat GUI flags. The GUI is allowed when the serialized flag is set or
 * when running in the editor, and it is visible only when allowed and toggled on.
 */
using UnityEngine;

namespace TordeRel
{
    public class Cheat : SingletonInitializationBehaviour<Cheat>
    {
        [SerializeField]
        private bool _allowGui;
        [System.NonSerialized]
        public bool showGui;

        [CheatGui.CheatGuiDisplayable(true, true)]
        public bool allowGui { get { return _allowGui || Application.isEditor; } }

        [CheatGui.CheatGuiDisplayable(true, true)]
        public bool isGuiVisible { get { return allowGui && showGui; } }

        protected override void Awake()
        {
            base.Awake();
            // Visibility always starts off, whatever the allow flag.
            showGui = false;
        }

        [CheatGui.CheatGuiInvokable(true, true)]
        private void ToggleGuiVisibility()
        {
            showGui = !showGui;
        }
    }
}
