/*
 * Eases the camera toward a target every physics step, turning toward follow and moving to a point
 * set by offset along the target's own right, up and forward axes.
 */
using UnityEngine;

public class Camera_follow : MonoBehaviour
{
    public Transform follow;
    public Vector3 offset;
    public float followSpeed = 10f;
    public float lookSpeed = 10f;

    public void LookAtTarget()
    {
        Vector3 _lookDirection = follow.position - transform.position;
        Quaternion _rot = Quaternion.LookRotation(_lookDirection, Vector3.up);
        // Inside FixedUpdate, deltaTime is the fixed step; at 0.02 with lookSpeed 10, each step
        // closes 20% of the gap.
        transform.rotation = Quaternion.Lerp(transform.rotation, _rot, lookSpeed * Time.deltaTime);
    }
    public void MoveToTarget()
    {
        Vector3 _targetPos = follow.position + follow.forward * offset.z + follow.right * offset.x + follow.up * offset.y;
        transform.position = Vector3.Lerp(transform.position, _targetPos, followSpeed * Time.deltaTime);
    }
    private void FixedUpdate()
    {

        LookAtTarget();
        MoveToTarget();
    }
}
