/*
 * Places the camera behind and above target in each LateUpdate, easing its yaw and height while
 * keeping the horizontal distance fixed, then aims it at the target.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance;
    public float height;
    public float heightDamping;
    public float rotationDamping;
    public bool AddRotationOffset;
    public float RotationOffsetValue;
    public SmoothFollow()
    {
        distance = 10f;
        height = 5f;
        heightDamping = 2f;
        rotationDamping = 3f;
        RotationOffsetValue = 5f;
    }
    public virtual void LateUpdate()
    {
        if (!target) return;
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;
        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;
        // Yaw eases by rotationDamping times deltaTime. With AddRotationOffset it aims
        // RotationOffsetValue degrees past the target's yaw.
        if (AddRotationOffset) currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle + RotationOffsetValue, rotationDamping * Time.deltaTime); else currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
        // Only yaw shapes the offset: with yaw 0 and distance 10 the camera sits 10 units along -Z
        // from the target. Its y is then replaced by the eased height, so the target's pitch or
        // roll never tilts the camera.
        transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * distance;
        Vector3 newPosition = transform.position;
        newPosition.y = currentHeight;
        transform.position = newPosition;
        transform.LookAt(target);
    }
    public virtual void Main()
    {
    }
}
