/*
 * Every frame, also in edit mode, sets the particle gravity multiplier to baseGravity times the
 * magnitude of the object's world scale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleGravityResizer : MonoBehaviour {
    public float baseGravity = 1.0f;
    
    private void Update () {
        var main = GetComponent<ParticleSystem>().main;
        main.gravityModifierMultiplier = baseGravity * transform.lossyScale.magnitude;
    }
}
