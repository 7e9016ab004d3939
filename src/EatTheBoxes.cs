/*
 * Once Starttoeat is set, each physics step pulls every rigidbody within distance on the chosen
 * layers toward this object's position, and "bomb"-tagged ones are pulled far more weakly. Start
 * publishes the static eatTheBoxes reference, which other scripts read. It shrinks the object
 * named "Mouth" to a flat disc and overwrites the inspector values of speed, distance and force
 * mode. It also flips the kinematic flag of every "box"-tagged object.
 */
using UnityEngine;

public class EatTheBoxes : MonoBehaviour
{
    public static EatTheBoxes eatTheBoxes;

    public bool Starttoeat;
    public float distance;
    public float speed;

    public float Gizmo_hight;
    public LayerMask layerint;

    public ForceMode forcemode;

    void Start()
    {
        GameObject.Find("Mouth").transform.localScale = new Vector3(50, 0.1f, 50);

        eatTheBoxes = this;

        speed = 55f;

        distance = 5f;

        forcemode = ForceMode.Force;

        // Each box's kinematic state is inverted, not simply cleared: kinematic boxes become
        // dynamic and dynamic ones become kinematic. Every "box"-tagged object is expected to
        // carry a Rigidbody.
        foreach (var box in GameObject.FindGameObjectsWithTag("box"))
        {           
            if (!box.GetComponent<Rigidbody>().isKinematic)
            {
                box.GetComponent<Rigidbody>().isKinematic = true;
            }
            else
            {
                box.GetComponent<Rigidbody>().isKinematic = false;
            }

        }
    }   

    void FixedUpdate()
    {
       if(Starttoeat)
        CatchTheBoxes(transform.position, distance, layerint);       
    }

    void CatchTheBoxes(Vector3 center, float radius, LayerMask LayerName)
    {
        Collider[] hitColliders = Physics.OverlapSphere(center, radius, LayerName);
        for (int i = 0; i < hitColliders.Length; i++)
        {           
            // Every collider on the masked layers is expected to have a Rigidbody, because rb is
            // used without a check.
            var rb = hitColliders[i].GetComponent<Rigidbody>();
            // dir points from the collider toward this object. Normalizing it makes the pull
            // independent of distance: with speed 55, a box 1 unit away and one 4 units away each
            // receive a force of 55, while a bomb receives 2.
            var dir = transform.position - hitColliders[i].transform.position;

            if (hitColliders[i].CompareTag("bomb"))
            {
                rb.AddForceAtPosition(2*dir.normalized, transform.position, forcemode);
            }
            else
            {
                rb.AddForceAtPosition(speed * dir.normalized, transform.position, forcemode);
            }
        }
    }

    private void OnDrawGizmos()
    {
        Vector3 position = this.transform.position;
        // The raised height applies only to the drawn sphere; the physics query stays centred on
        // transform.position.
        position.y += Gizmo_hight;
        Gizmos.DrawWireSphere(position, distance);
    }
}
