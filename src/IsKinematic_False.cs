/*
 * When a "box" or "bomb" object enters this trigger, it is detached from its parent and its
 * Rigidbody is made dynamic so physics moves it freely.
 */
using UnityEngine;

public class IsKinematic_False : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("box")|| 
            other.gameObject.CompareTag("bomb"))
        {
            other.transform.parent = null;
            other.GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
