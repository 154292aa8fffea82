/*
 * Draws an ability button's state through border and portrait colours and a cooldown wipe image.
 * Three lock flags, set by the disabled, targeting and cooldown toggles, override the pointer
 * colours: while any of them is set, hover, press and neutral draws are ignored. When the
 * targeting or cooldown toggle clears its own lock, it falls back to whichever other lock is still
 * set, or else to the defaults. The wipe image shows only while cooldown is on.
 */
namespace UnityEngine.UI {
    public class ActionButtonGfx : MonoBehaviour {
        /// <summary>
        /// Pointer state, kept only to skip recolouring when the same draw repeats.
        /// </summary>
        private enum ActionButtonGfxState {
            NEUTRAL,
            HOVERED,
            PRESSED
        }

        [Header("Color values")]
        public Color BorderColorDefault = Color.white;
        public Color BorderColorCooldown = Color.white;
        public Color PortraitColorDefault = Color.white;
        public Color PortraitColorHovered = Color.white;
        public Color PortraitColorPressed = Color.white;
        public Color PortraitColorCooldown = Color.white;

        [Header("Graphics Components")]
        public Image Border;
        public Image CooldownWipe;
        public Image Portrait;
        public Text TimerText;
        public Color BorderColorTargeting;
        public Color BorderColorDisabled;
        public Color PortraitColorTargeting;
        public Color PortraitColorDisabled;

        private bool _lockedCooldown;
        private bool _lockedTargeting;
        private bool _lockedDisabled;
        private ActionButtonGfxState _state;

        private bool _locked {
            get { return _lockedCooldown || _lockedDisabled || _lockedTargeting; }
        }

        public bool IsDisabled {
            get { return _lockedDisabled; }
        }

        private void Awake() {
            // Copies the material so that setting _Amount changes only this button's wipe, not the
            // shared asset or other buttons.
            CooldownWipe.material = new Material(CooldownWipe.material);
            CooldownWipe.material.renderQueue = 4005;
            CooldownWipe.material.SetFloat("_Amount", 0);
            // The portrait becomes the first child and the border the last, so the UI draws the
            // border over the portrait.
            Portrait.transform.SetAsFirstSibling();
            Border.transform.SetAsLastSibling();
        }

        private void Start() {
        }

        public void DrawHover() {
            if (_locked) return;
            if (_state != ActionButtonGfxState.HOVERED) {
                Portrait.color = PortraitColorHovered;
            }

            _state = ActionButtonGfxState.HOVERED;
        }

        public void DrawPressed() {
            if (_locked) return;
            if (_state != ActionButtonGfxState.PRESSED) {
                Portrait.color = PortraitColorPressed;
            }

            _state = ActionButtonGfxState.PRESSED;
        }

        public void DrawNeutral() {
            if (_locked) return;
            if (_state != ActionButtonGfxState.NEUTRAL) {
                Portrait.color = PortraitColorDefault;
            }

            _state = ActionButtonGfxState.NEUTRAL;
        }

        public void ToggleDisabled(bool disabled) {
            // Setting the same value again changes nothing, and clearing the lock restores the
            // default colours.
            if (_lockedDisabled == disabled) return;
            _lockedDisabled = disabled;
            if (disabled) {
                Border.color = BorderColorDisabled;
                Portrait.color = PortraitColorDisabled;
            } else {
                Border.color = BorderColorDefault;
                Portrait.color = PortraitColorDefault;
            }
        }

        public void ToggleTargeting(bool targeting) {
            if (_lockedTargeting == targeting) return;
            _lockedTargeting = targeting;
            if (targeting) {
                Border.color = BorderColorTargeting;
                Portrait.color = PortraitColorTargeting;
            } else if (_lockedDisabled) {
                Border.color = BorderColorDisabled;
                Portrait.color = PortraitColorDisabled;
            } else if (_lockedCooldown) {
                Border.color = BorderColorCooldown;
                Portrait.color = PortraitColorCooldown;
            } else {
                Border.color = BorderColorDefault;
                Portrait.color = PortraitColorDefault;
            }
        }

        public void ToggleCooldown(bool cooldown) {
            // Unlike the other toggles, this one has no early return: each call sets the colours
            // again, and turning cooldown off shows the disabled or targeting colours if that lock is
            // still set.
            _lockedCooldown = cooldown;
            CooldownWipe.enabled = cooldown;
            if (cooldown) {
                Border.color = BorderColorCooldown;
                Portrait.color = PortraitColorCooldown;
            } else if (_lockedDisabled) {
                Border.color = BorderColorDisabled;
                Portrait.color = PortraitColorDisabled;
            } else if (_lockedTargeting) {
                Border.color = BorderColorTargeting;
                Portrait.color = PortraitColorTargeting;
            } else {
                Border.color = BorderColorDefault;
                Portrait.color = PortraitColorDefault;
            }
        }

        public void UpdateCooldown(float percentRemaining) {
            // Fed from RoboAbility.CooldownPercentRemaining, which runs from 1 down to 0 during a
            // cooldown.
            CooldownWipe.material.SetFloat("_Amount", percentRemaining);
        }
    }
}
