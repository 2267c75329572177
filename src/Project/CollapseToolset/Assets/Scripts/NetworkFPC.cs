/*
 * Splits a networked first-person player by ownership when it starts: remote copies lose movement,
 * input, head-bob and camera, while the owner hides its own mesh and enables movement and
 * building.
 */
using UnityEngine;
using Photon.Pun;
using SmartFPController;

public class NetworkFPC : MonoBehaviourPun
{
    public Camera Camera;
    public GameObject Mesh;
    public GameObject BuildController;

    public GameObject HammerTool;
    public GameObject ConnectionTool;
    public GameObject PaintTool;
    public GameObject GravityTool;

    void Start()
    {
        // Without destroying these, each remote copy would run a second controller and camera.
        if (photonView.IsMine == false)
        {
            Destroy(GetComponent<SmartFPController.FirstPersonController>());
            Destroy(GetComponent<SmartInputManager>());
            Destroy(GetComponent<CameraHeadBob>());
            Destroy(Camera.gameObject);
        }
        else
        {
            // Mesh and BuildController must be assigned, or these lines throw.
            Mesh.SetActive(false);
            GetComponent<SmartFPController.FirstPersonController>().enabled = true;
            BuildController.SetActive(true);
        }
    }
}
