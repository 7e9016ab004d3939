using UnityEngine;

/// <summary>
/// 摄像机寻路：启用时朝目标加速移动
/// </summary>
public class seeksteer : MonoBehaviour
{
    public Transform target;
    public float maxSpeed = 10f;
    public float maxForce = 20f;

    private Vector3 velocity;

    void Update()
    {
        Vector3 desired = (target.position - transform.position).normalized * maxSpeed;
        Vector3 steer = desired - velocity;
        if (steer.magnitude > maxForce)
        {
            steer = steer.normalized * maxForce;
        }
        velocity = velocity + steer * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target.position, velocity.magnitude * Time.deltaTime);
    }
}
