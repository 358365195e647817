/*
 * Every frame, also in edit mode, sets the attached light's range to defaultRange times the
 * magnitude of the object's world scale.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
[ExecuteInEditMode]
public class LightRangeResizer : MonoBehaviour {

    public float defaultRange;

    private void Update()
    {
        GetComponent<Light>().range = defaultRange * transform.lossyScale.magnitude;
    }
}
