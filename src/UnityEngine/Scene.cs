/*
 * Scene controller that tallies the player's score. Each health change raised through
 * HealthEffector.onAnyEffect is checked, and damage whose effector source is the player adds its
 * size to the score and spawns floating text at the target. The shown score eases toward the real
 * one each frame, and the player's death hides it and plays the UI animation. It also instantiates
 * the singletons prefab when none is tagged in the scene, and it offers quit and reload.
 */
using System;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UnityEngine {
    public class Scene : MonoBehaviour {
        public SimpleMusicStepper stepper;
        public GameObject singletonsPrefab;
        public FloatingText floatingTextPrefab;
        public Text scoreText;
        public Text endScoreText;
        public float scoreAnimationRate;
        public Animation uiAnimation;

        private int _score;
        private GameObject player;
        public int score {
            get { return _score; }
        }

        private void Awake() {
            if (GameObject.FindWithTag("singletons") == null) {
                Debug.Log("instantiating singletons");
                Instantiate(singletonsPrefab);
            }

            player = GameObject.FindGameObjectWithTag("Player");
            player.GetComponent<Killable>().onKilled += obj => {
                scoreText.enabled = false;
                uiAnimation.Play();
            };
            HealthEffector.onAnyEffect += OnAnyHealthEffect;
        }

        private int animatedScore;
        /// <summary>
        /// With the rate factor at 0.1, the shown score goes from 10 toward 20 as 11, and from 19
        /// the lerp gives 19.1, which rounds up to 20.
        /// </summary>
        private void Update() {
            // Eases the shown score toward the real one, rounded up so that it reaches the score
            // and never passes it.
            animatedScore = Mathf.CeilToInt(Mathf.Lerp(animatedScore, score, Time.deltaTime * scoreAnimationRate));
            scoreText.text = animatedScore.ToString();
            endScoreText.text = score.ToString();
        }

        private void OnDestroy() {
            // The static event outlives this object, so the handler is removed on destroy,
            // including when Restart reloads the level.
            HealthEffector.onAnyEffect -= OnAnyHealthEffect;
        }

        private void OnAnyHealthEffect(int healthChange, HealthEffector healthEffector, HasHealth hasHealth) {
            if (healthChange < 0 && healthEffector.source == player) {
                // A change of -7 adds 7 to the score and shows 7; healing and damage from other
                // sources are ignored.
                _score += Mathf.Abs(healthChange);
                var floatingText = Instantiate(floatingTextPrefab);
                floatingText.AnimateText(hasHealth.transform.position, Mathf.Abs(healthChange));
            }
        }

        public void Exit() {
            Application.Quit();
        }

        public void Restart() {
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
