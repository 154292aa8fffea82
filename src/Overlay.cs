/*
 * Singleton full-screen image whose alpha fades in or out when its toggler changes state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Overlay : Singleton<Overlay>
{
    public Toggler toggler { get; set; }

    private Image image;
    private SCTween.FloatValueUpdater alphaUpdater;
    public float fadeTime = 1.0f;
    
    protected override void Awake()
    {
        base.Awake();
        image = GetComponent<Image>();

        // Only alpha is replaced; the image keeps its current RGB.
        alphaUpdater = new SCTween.FloatValueUpdater(delegate(float newAlpha) {
            Color c = image.color;
            c.a = newAlpha;
            image.color = c;
        });


        if(image == null)
        {
            Debug.LogError("Overlay must have an Image component which is a child of a UI canvas");
        }
        toggler = new Toggler(delegate(bool toggled)
        {
            if(toggled)
            {
                // Turning on fades from transparent to opaque over fadeTime seconds, and turning
                // off runs the reverse.
                alphaUpdater.setFromToValues(0, 1);
            }
            else
            {
                alphaUpdater.setFromToValues(1, 0);
            }

            new SCTween.Tween(alphaUpdater, fadeTime, null, null, true);    
        }, true);
    }
}
