/*
 * Base state machine for robot abilities. An ability goes from READY to TARGETING when
 * HasTargetingPhase is set, to COOLING_DOWN after Trigger or Activate, and back to READY when the
 * cooldown timer reaches zero. Subclasses act through the OnTriggered, OnBeganTargeting,
 * OnActivated, OnReady and OnUpdate hooks. An ActionButton registers two callbacks that state
 * changes call to switch the button's cooldown and targeting looks, and setting State directly
 * skips both hooks and callbacks.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace UnityEngine {
    public class RoboAbility : MonoBehaviour {
        [Header("Base Ability Properties")]
        public float CooldownDuration;
        public bool HasTargetingPhase;
        public AbilityState State;
        public bool EnabledOnStart;

        public float CooldownTimeRemaining {
            get { return _cooldownTimeRemaining; }
        }

        public float CooldownPercentRemaining {
            // The fraction of the cooldown left, from 1 at its start to 0 at its end; 1 second
            // left of 4 gives 0.25.
            get { return _cooldownTimeRemaining/CooldownDuration; }
        }

        private float _cooldownTimeRemaining;

        private bool _isCoolingDown;
        private bool _isTargeting;
        private Action<bool> _toggleActionButtonCooldown;
        private Action<bool> _toggleActionButtonTargeting;

        private void Start() {
            if (EnabledOnStart) {
                Ready();
            }
        }

        private void Update() {
            // The cooldown ticks before the subclass's OnUpdate, so a cooldown that ends this
            // frame is already READY when the subclass runs.
            if (State == AbilityState.COOLING_DOWN) {
                UpdateCooldown();
            }

            OnUpdate();
        }

        protected virtual void OnUpdate() { }

        private void UpdateCooldown() {
            // MoveTowards stops exactly at zero, which lets the equality test below catch the end
            // of the cooldown.
            _cooldownTimeRemaining = Mathf.MoveTowards(_cooldownTimeRemaining, 0, Time.deltaTime);
            if (_cooldownTimeRemaining == 0) {
                if (State != AbilityState.READY) {
                    Ready();
                }
            }
        }

        public void SetCooldownCallback(Action<bool> toggleCooldown) {
            _toggleActionButtonCooldown = toggleCooldown;
        }

        public void SetTargetingCallback(Action<bool> toggleTargeting) {
            _toggleActionButtonTargeting = toggleTargeting;
        }

        public void Trigger() {
            // With a targeting phase, the ability waits in TARGETING until a subclass calls
            // Activate; without one, OnTriggered runs and the cooldown begins at once.
            if (HasTargetingPhase) {
                BeginTargeting();
            } else {
                OnTriggered();
                // A subclass that calls Activate from OnTriggered starts the cooldown twice, and
                // this second call resets it to the same full duration.
                BeginCooldown();
            }
        }

        protected virtual void OnTriggered() {
            Debug.Log("No implementation for OnTriggered");
        }

        public void Ready() {
            State = AbilityState.READY;
            if (_toggleActionButtonCooldown != null) {
                _toggleActionButtonCooldown(false);
            }

            if (_toggleActionButtonTargeting != null) {
                _toggleActionButtonTargeting(false);
            }

            OnReady();
        }

        protected virtual void OnReady() { }

        public void BeginTargeting() {
            State = AbilityState.TARGETING;
            // The targeting callback is called with no null check, unlike the ones in Ready, so an
            // ActionButton must have registered it first.
            _toggleActionButtonTargeting(true);
            OnBeganTargeting();
        }

        protected virtual void OnBeganTargeting() { }

        public void Activate() {
            OnActivated();
            _toggleActionButtonTargeting(false);
            BeginCooldown();
        }

        protected virtual void OnActivated() { }

        private void BeginCooldown() {
            State = AbilityState.COOLING_DOWN;
            _cooldownTimeRemaining = CooldownDuration;
            // Both callbacks are called unchecked here as well, so a cooldown also needs a
            // registered button.
            _toggleActionButtonCooldown(true);
            _toggleActionButtonTargeting(false);
        }

        protected virtual void OnBeganCooldown() { }

        private void EndCooldown() {
            State = AbilityState.READY;
            _toggleActionButtonCooldown(false);
        }
    }
}
