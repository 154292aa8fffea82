/*
 * Scrolls this renderer's main texture in proportion to how far relativeTo has moved in X and Y
 * since Start.
 */
using UnityEngine;

public class ParallaxUv : MonoBehaviour
{
    public Transform relativeTo;
    public float amount=-0.1f;

    private Vector2 startOffset;
    private Vector2 startPosition;

    void Start()
    {
        startOffset = GetComponent<Renderer>().material.mainTextureOffset;
        startPosition = relativeTo.position;
    }

    // Update is called once per frame
    void Update ()
    {
        Vector2 currentPosition = relativeTo.position;

        Vector2 distance = currentPosition - startPosition;
        // With amount -0.1, moving relativeTo 10 units right shifts the offset by -1 in x.
        GetComponent<Renderer>().material.mainTextureOffset = distance * amount + startOffset;
    }
}
