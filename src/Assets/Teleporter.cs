/*
 * Moves each object that collides with this one onto the Point transform's current position.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour
{

    
    public Transform Point;

    void OnCollisionEnter(Collision collision)
    {
        collision.transform.position = Point.position;
    }

}
