/*
 * Gives this object a springy tilt. Tilt adds an impulse, Update turns it into an offset that
 * SmoothDamp pulls back to zero, and FixedUpdate fades the impulse by 10% each physics step. Hits
 * add less as the impulse grows, which limits how far it builds.
 */
using UnityEngine;

public class Tilter : MonoBehaviour
{
    //State
    private Vector3 position = Vector3.zero;
    private Vector3 rotation = Vector3.zero;
    private Vector3 posImpulse = Vector3.zero;
    private Vector3 rotImpulse = Vector3.zero;
    private Vector3 posInertia = Vector3.zero;
    private Vector3 rotInertia = Vector3.zero;

    private void Update()
    {
        // Adds the frame's share of a physics step, so the impulse moves as far at any frame rate.
        float stepShare = Time.deltaTime / Time.fixedDeltaTime;
        position += posImpulse * stepShare;
        rotation += rotImpulse * stepShare;
        // Position settles with a 0.3 s smooth time and rotation with 0.5 s, so the lean outlasts
        // the shift.
        position = Vector3.SmoothDamp(position, Vector3.zero, ref posInertia, 0.3f);
        rotation = Vector3.SmoothDamp(rotation, Vector3.zero, ref rotInertia, 0.5f);
        transform.localPosition = position;
        transform.localEulerAngles = rotation;
    }

    private void FixedUpdate()
    {
        // Decaying per physics step keeps the fade independent of frame rate; after 10 steps about
        // 35% remains (0.9^10).
        posImpulse *= 0.9f;
        rotImpulse *= 0.9f;
    }

    public void Tilt(Vector3 position, Vector3 rotation)
    {
        // The added share falls linearly with the current impulse size: at magnitude 0.4 a new hit
        // adds 60%, and at 1.0 or more it adds nothing.
        float posDamp = Mathf.Clamp01(1.0f - posImpulse.magnitude / 1.0f);
        float rotDamp = Mathf.Clamp01(1.0f - rotImpulse.magnitude / 1.0f);

        posImpulse += position * posDamp;
        rotImpulse += rotation * rotDamp;
    }
}
