/*
 * Turns this object to face target in each LateUpdate, either snapping at once or slerping by
 * damping times deltaTime.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Camera-Control/Smooth Look At")]
public class SmoothLookAt : MonoBehaviour
{
    public Transform target;
    public float damping;
    public bool smooth;
    public SmoothLookAt()
    {
        damping = 6f;
        smooth = true;
    }
    public virtual void LateUpdate()
    {
        if (target)
            if (smooth)
            {
                Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
            }
            else transform.LookAt(target);
    }
    public virtual void Start()
    {
        // Freezing the rotation of an attached Rigidbody keeps physics from turning it against
        // this script.
        if (GetComponent<Rigidbody>()) GetComponent<Rigidbody>().freezeRotation = true;
    }
    public virtual void Main()
    {
    }
}
