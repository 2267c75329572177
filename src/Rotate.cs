using UnityEngine;

public class Rotate : MonoBehaviour
{
    // Update is called once per frame
void Update()
    {
        // Scaling by deltaTime gives 2 degrees per second at any frame rate, e.g. about 0.033
        // degrees per frame at 60 fps.
        transform.Rotate(transform.up, 2 * Time.deltaTime);
    }
}
