using UnityEngine;


public class CaptureScreenshot : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // Random.Range with ints excludes the upper bound, so the suffix runs from 0 to 999999.
        ScreenCapture.CaptureScreenshot("screen" + Random.Range(0, 1000000) + ".png");
    }

}
