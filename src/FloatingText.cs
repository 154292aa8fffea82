using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an amount at a point, rising and fading out, then destroys itself.
/// </summary>
public class FloatingText : MonoBehaviour {
    public Text text;
    public float riseSpeed = 1;
    public float duration = 1;

    public void AnimateText(Vector3 position, int amount) {
        transform.position = position;
        text.text = amount.ToString();
        StartCoroutine(AnimateRoutine());
    }

    private IEnumerator AnimateRoutine() {
        float time = 0;
        while (time < duration) {
            time = Mathf.MoveTowards(time, duration, Time.deltaTime);
            transform.position += Vector3.up * riseSpeed * Time.deltaTime;
            Color color = text.color;
            color.a = 1 - time / duration;
            text.color = color;
            yield return null;
        }

        Destroy(gameObject);
    }
}
