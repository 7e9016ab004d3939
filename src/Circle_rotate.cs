/*
 * Spins the object about its local up axis at Speed degrees per second, scaled by frame time.
 */
using UnityEngine;

public class Circle_rotate : MonoBehaviour
{
    public float Speed;

    void Start()
    {

    }

    
    void Update()
    {
        transform.Rotate(Vector3.up * Speed * Time.deltaTime);
    }
}
