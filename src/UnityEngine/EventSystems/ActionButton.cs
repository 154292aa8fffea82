/*
 * UI button bound to the RoboAbility on the object tagged AbilityBehaviourTag. A click or the hot
 * key triggers the ability when it is ready, a click while targeting returns it to ready, and
 * pointer events recolour the ActionButtonGfx. Awake finds the ability, and Start registers the
 * callbacks through which the ability switches the cooldown and targeting looks. LateUpdate feeds
 * the cooldown fraction to the wipe.
 */
using System;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UnityEngine.EventSystems {
    public class ActionButton : MonoBehaviour, 
        IPointerDownHandler, 
        IPointerEnterHandler,
        IPointerExitHandler,
        IPointerClickHandler {

        public ActionButtonGfx Gfx;
        public KeyCode HotKey;
        public string AbilityBehaviourTag;

        private RoboAbility RoboAbility;

        /// <summary>
        /// There's more than one state to a disabled button
        /// </summary>
        private bool _noUpdate {
            // True when no ability was found or the graphics are disabled; clicks, the hot key and
            // cooldown drawing are skipped then.
            get { return !RoboAbility || Gfx.IsDisabled; }
        }

        private void Awake() {
            GameObject ability = GameObject.FindGameObjectWithTag(AbilityBehaviourTag);
            if (ability) {
                RoboAbility = ability.GetComponent<RoboAbility>();
            } else {
                // RoboAbility stays null here, and the disabled graphics keep _noUpdate true.
                Gfx.ToggleDisabled(true);
            }
        }

        public void OnPointerEnter(PointerEventData eventData) {
            Gfx.DrawHover();
        }

        public void OnPointerExit(PointerEventData eventData) {
            Gfx.DrawNeutral();
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (_noUpdate) return;
            if (RoboAbility.State == AbilityState.READY) {
                RoboAbility.Trigger();
            } else if (RoboAbility.State == AbilityState.TARGETING) {
                RoboAbility.Ready();
            }
        }

        public void OnPointerDown(PointerEventData eventData) {
            Gfx.DrawPressed();
        }

        private void Start() {
            if (RoboAbility) {
                RoboAbility.SetCooldownCallback(toggleCooldown => {
                    Gfx.ToggleCooldown(toggleCooldown);
                });

                RoboAbility.SetTargetingCallback(toggleTargeting => {
                    Gfx.ToggleTargeting(toggleTargeting);
                });
            }
        }

        private void Update() {
            if (_noUpdate) return;
            // Unlike a click, the hot key only triggers; pressing it while targeting does nothing.
            if (Input.GetKeyDown(HotKey) && RoboAbility.State == AbilityState.READY) {
                RoboAbility.Trigger();
            }
        }

        private void LateUpdate() {
            if (_noUpdate) return;
            if (RoboAbility.State == AbilityState.COOLING_DOWN) {
                Gfx.UpdateCooldown(RoboAbility.CooldownPercentRemaining);
            }
        }

        private void StartCooldown() {
            RoboAbility.State = AbilityState.COOLING_DOWN;
        }

        private void EndCooldown() {
            RoboAbility.State = AbilityState.READY;
        }
    }
}
