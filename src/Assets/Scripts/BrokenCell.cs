/*
 * Shrinks the object toward a fifth of its starting width and fades its material alpha each frame,
 * destroying it when alpha reaches zero.
 */
using UnityEngine;

public class BrokenCell : MonoBehaviour
{
    float OriginalScale;
    Renderer rend;
    private void OnEnable()
    {
        rend = GetComponent<Renderer>();
        OriginalScale = transform.localScale.x;
    }
    void Update()
    {
        if (transform.localScale.x > OriginalScale * 0.2f)
            transform.localScale = Vector3.one * (transform.localScale.x - OriginalScale * 0.5f * Time.deltaTime);
        if (rend.material.color.a > 0f)
        {
            // Alpha falls 0.2 per second, so full opacity reaches zero in about five seconds.
            Color col = rend.sharedMaterial.color; col.a -= 0.2f * Time.deltaTime;
            rend.sharedMaterial.color = col;
        }
        else
            Destroy(gameObject);
    }
}
