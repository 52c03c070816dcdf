/*
 * Jitters this object's local position and rotation with smooth Perlin noise scaled by
 * shakeStrength, which other code raises at runtime. Each instance picks a random seed, so several
 * shakers do not move in step.
 */
using UnityEngine;

public class Shaker : MonoBehaviour
{
    [Header("Parameters")]
    public float shakeStrength;
    public float rotationMax = 5.0f;
    public float timeScale = 1.0f;

    //State
    private float seed;

    private void Awake()
    {
        seed = Random.value * 1000.0f;
    }

    private void Update()
    {
        // Each axis samples the same time line at a different y row (0, 10, 20 …), which gives
        // unrelated motion per axis. PerlinNoise stays roughly within 0 to 1, so offsets lean
        // positive rather than centering on zero.
        Vector3 shake = new Vector3(
            Mathf.PerlinNoise(seed + Time.timeSinceLevelLoad * timeScale, 0.0f) * shakeStrength,
            Mathf.PerlinNoise(seed + Time.timeSinceLevelLoad * timeScale, 10.0f) * shakeStrength,
            Mathf.PerlinNoise(seed + Time.timeSinceLevelLoad * timeScale, 20.0f) * shakeStrength
            );

        Vector3 rotationShake = new Vector3(
            Mathf.PerlinNoise(seed + Time.timeSinceLevelLoad * timeScale, 30.0f) * shakeStrength * rotationMax,
            Mathf.PerlinNoise(seed + Time.timeSinceLevelLoad * timeScale, 40.0f) * shakeStrength * rotationMax,
            Mathf.PerlinNoise(seed + Time.timeSinceLevelLoad * timeScale, 50.0f) * shakeStrength * rotationMax
            );

        // The local pose is overwritten every frame, so any other change to it is lost.
        transform.localPosition = shake;
        transform.localRotation = Quaternion.Euler(rotationShake);
    }
}
