/*
 * Plain payload classes sent through EventBus as EventArgs. Listeners get the base type and must
 * cast it to read the fields.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;

public class ToggleArgs : System.EventArgs
{
    public bool IsOn;
}

public class SeatPairArgs : System.EventArgs
{
    public ConnectionState Left;
    public ConnectionState Right;
}

public class GameObjectArgs : System.EventArgs
{
    public GameObject Prefab;
}
