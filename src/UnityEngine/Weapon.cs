/*
 * Abstract base for weapons. In a frame where useKey goes down, Update calls Use, which plays
 * useSound at the weapon's position through the SoundEffects singleton.
 */
using Object = UnityEngine.Object;

namespace UnityEngine {
    public abstract class Weapon : MonoBehaviour {
        public string useSound;
        public KeyCode useKey;

        protected virtual void Update() {
            if (Input.GetKeyDown(useKey)) {
                Use();
            }
        }

        public virtual void Use() {
            Singleton<SoundEffects>.instance.PlaySound(useSound, transform.position);
        }
    }
}
