/*
 * Smoothly damps a rotation toward a target. It applies Mathf.SmoothDamp to each component and
 * renormalizes, and keeps the caller's velocity quaternion between frames.
 */
using UnityEngine;

public static class QuaternionUtils
{
    public static Quaternion SmoothDamp(Quaternion current, Quaternion target, ref Quaternion currentVelocity, float smoothTime)
    {
        float dot = Quaternion.Dot(current, target);
        // q and -q are the same rotation. Flipping the target when the dot product is negative
        // makes the damping take the shorter arc.
        float multi = dot > 0f ? 1f : -1f;   

        target.x *= multi;
        target.y *= multi;
        target.z *= multi;
        target.w *= multi;

        var x = Mathf.SmoothDamp(current.x, target.x, ref currentVelocity.x, smoothTime);
        var y = Mathf.SmoothDamp(current.y, target.y, ref currentVelocity.y, smoothTime);
        var z = Mathf.SmoothDamp(current.z, target.z, ref currentVelocity.z, smoothTime);
        var w = Mathf.SmoothDamp(current.w, target.w, ref currentVelocity.w, smoothTime);
        var result = new Vector4(x, y, z, w).normalized;

        // Velocity is recomputed per second from the normalized step actually taken, so the next
        // call continues from the real motion. A frame with no time (paused) keeps the velocity.
        if (Time.deltaTime > 0f)
        {
            var amount = 1f / Time.deltaTime;
            currentVelocity.x = (result.x - current.x) * amount;
            currentVelocity.y = (result.y - current.y) * amount;
            currentVelocity.z = (result.z - current.z) * amount;
            currentVelocity.w = (result.w - current.w) * amount;
        }

        return new Quaternion(result.x, result.y, result.z, result.w);
    }
}
