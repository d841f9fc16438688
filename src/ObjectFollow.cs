/*
 * Eases this object's rotation and position toward imove_to_follow every frame, so that it trails
 * the target instead of snapping to it.
 */
using System;
using UnityEngine;
[Serializable]
public class ObjectFollow : MonoBehaviour
{
    public GameObject imove_to_follow;
    public float PositionDeltaTime;
    public float RotationDeltaTime;
    public ObjectFollow()
    {
        PositionDeltaTime = 5f;
        RotationDeltaTime = 5f;
    }
    public virtual void Start()
    {
    }
    public virtual void Update()
    {
        // Each axis closes RotationDeltaTime*deltaTime of the remaining gap, for example 5*0.02 =
        // 10% per frame. LerpAngle takes the short way round 360 degrees.
        transform.eulerAngles = new Vector3(Mathf.LerpAngle(transform.eulerAngles.x, imove_to_follow.transform.eulerAngles.x, RotationDeltaTime * Time.deltaTime), Mathf.LerpAngle(transform.eulerAngles.y, imove_to_follow.transform.eulerAngles.y, RotationDeltaTime * Time.deltaTime), Mathf.LerpAngle(transform.eulerAngles.z, imove_to_follow.transform.eulerAngles.z, RotationDeltaTime * Time.deltaTime));
        transform.position = new Vector3(Mathf.Lerp(transform.position.x, imove_to_follow.transform.position.x, PositionDeltaTime * Time.deltaTime), Mathf.Lerp(transform.position.y, imove_to_follow.transform.position.y, PositionDeltaTime * Time.deltaTime), Mathf.Lerp(transform.position.z, imove_to_follow.transform.position.z, PositionDeltaTime * Time.deltaTime));
    }
    public virtual void Main()
    {
    }
}
