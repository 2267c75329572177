using UnityEngine;

// Present while this client is in a Photon room: its Instance marks multiplayer.
public class MultiplayerManager : MonoBehaviour
{
    public static MultiplayerManager Instance;

    void Awake()
    {
        Instance = this;
    }
}
