/*
 * Runs in edit mode too, logging every frame the distance from this object to clawPivot.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestRotation : MonoBehaviour
{
    public Transform legPivot;
    public Transform clawPivot;

    private void Update()
    {
        float clawLength = (clawPivot.position - this.transform.position).magnitude;
        Debug.Log("clawLength = " + clawLength);
    }
}
