/*
 * Moves a car once it has started. When the car hits this object, all "box" objects are freed and
 * nearby rigidbodies are thrown by an explosion force. Update keeps starting StartTheCar, which
 * sets move after one second. The car translates only while both move and
 * EatTheBoxes.eatTheBoxes.Starttoeat are true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class departed : MonoBehaviour
{
    public float radius = 5.0f;
    public float power = 10.0f;

    private bool move;

    public Transform car;

    // Start is called before the first frame update
    void Start()
    {
        move = false;
    }

    // Update is called once per frame
    void Update()
    {
        // A new StartTheCar runs on every frame. Each one sets move after a second, so move stays
        // true once the first finishes.
        StartCoroutine("StartTheCar");

        if (move && EatTheBoxes.eatTheBoxes.Starttoeat)
        {
            // The car advances at 5 units per second along the given direction.
            car.Translate(car.right * Time.deltaTime * 5);
        }
    }

    IEnumerator StartTheCar()
    {
        yield return new WaitForSeconds(1f);
        move = true;
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.transform == car)
        {
            // Every "box" object is unparented and made dynamic before the blast, so all of them
            // respond to the force.
            foreach (GameObject g in GameObject.FindGameObjectsWithTag("box"))
            {
                g.transform.parent = null;
                g.GetComponent<Rigidbody>().isKinematic = false;
            }

            Vector3 origin = this.transform.position;
            // No layer mask is used, so every collider within radius that has a Rigidbody is
            // pushed.
            Collider[] objectsDetected = Physics.OverlapSphere(origin, radius);
            foreach (Collider col in objectsDetected)
            {
                Rigidbody rb = col.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    // Explosion over the same radius with upward modifier 3.
                    rb.AddExplosionForce(power, origin, radius, 3f);
                }
            }

            move = true;
            // Hiding the car ends its movement, even though move is set to true just before.
            car.gameObject.SetActive(false);
        }
    }
}
