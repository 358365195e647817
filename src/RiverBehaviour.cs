/*
 * Scrolls the texture of the renderer's own material instance each frame to animate flowing water,
 * adding a slow Perlin-noise wobble to the vertical speed.
 */
using UnityEngine;

public class RiverBehaviour : MonoBehaviour
{
    Material reflectionMaterial;
    public Vector2 riverSpeed = new Vector2(0.0f, 1.0f);
    float randomIntensity;

    void Awake()
    {
        reflectionMaterial = GetComponent<Renderer>().material;
        // The noise scale is 5% of the base speed. With the default (0, 1), the extra vertical
        // speed is roughly 0 to 0.05.
        randomIntensity = riverSpeed.magnitude * 0.05f;
    }

    void Update()
    {
        var newSpeed = riverSpeed + randomIntensity * new Vector2(0, Mathf.PerlinNoise(0, Time.time / 10));
        reflectionMaterial.mainTextureOffset += newSpeed * Time.deltaTime;
        // Wraps the vertical offset back by one whenever it passes 1, keeping the value small.
        if (reflectionMaterial.mainTextureOffset.y > 1)
        {
            reflectionMaterial.mainTextureOffset += Vector2.down;
        }
    }
}
