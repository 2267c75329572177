/*
 * Keeps a static reference to itself and, on Awake, checks for a SeaUICanvas object, warns if the
 * canvas has no EventSystem, and passes the camera look position and load radius to a
 * SeaLoadManager. In Start it adds a CameraController to the main camera only when the canvas was
 * found.
 */
using UnityEngine;

public class ProjManager : MonoBehaviour {
    public Transform dragPlane;
    public float DistanceOfCameraToSea = 30.0f;
    public float CameraLeftLimitDis = 30.0f;
    public float CameraRightLimitDis = 30.0f;
    public float CameraForwardLimitDis = 30.0f;
    public float CameraBackLimitDis = 30.0f;
    public float CameraFarLimitDis = 5;
    public float CameraNearLimitDis = 5;
    public int SeaLoadExtNum = 1;

    public bool Is2DCamera = true;
    public Vector3 cameraLookPos;
    public Vector3 cameraRotation;

    public static ProjManager inst;
    private bool hasSeaUICanvas = true;
    private void Awake() {
        inst = this;
        GameObject cv = GameObject.Find("SeaUICanvas");
        if (cv == null)
        {
            hasSeaUICanvas = false;
        }
        else
        {
            GameObject sys = GameObject.Find("EventSystem");
            if (sys == null)
            {
                Debug.LogWarning("UGUI EventSystem can not be found in this scene. CameraController need UGUI EventSystem.");
            }
        }
        InitSeaLoadManager();
    }
    private void Update() {
    }
    private void OnDestroy() {
        // Clears the static reference only if it still points here, so destroying a second
        // instance leaves the active one set.
        if (inst == this)
        {
            inst = null;
        }
    }
    private void InitSeaLoadManager() {
        // GetComponent returns null when no SeaLoadManager is on this GameObject, and the next
        // line would then throw.
        SeaLoadManager seaLoadManager = gameObject.GetComponent<SeaLoadManager>();
        seaLoadManager.originPos = cameraLookPos;
        seaLoadManager.CellRadius = SeaLoadExtNum;
    }
    private void Start() {
        // The flag was set in Awake, which runs before any Start.
        if (hasSeaUICanvas)
        {
            Camera.main.gameObject.AddComponent<CameraController>();
        }
        PointerTouchFilter.ResetPointerData7();
    }
}
