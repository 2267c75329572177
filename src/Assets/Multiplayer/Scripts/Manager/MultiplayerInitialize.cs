/*
 * Swaps the scene's offline player for a networked one when a multiplayer manager exists. After a
 * one-second wait it hides the offline player, spawns the network prefab at the default spawn
 * point, and broadcasts the new player's camera, build controller and tools over the event bus.
 */
using UnityEngine;
using Photon.Pun;
using System.Collections;
using UnityEngine.SceneManagement;

public class MultiplayerInitialize : MonoBehaviour 
{
    public Transform FPCamera;
    public GameObject OfflinePlayer;
    public string NetworkPlayerPrefab;
    public Transform DefaultSpawnPoint;

    public void Start()
    {
        // With no manager instance, nothing is spawned and the offline player stays active.
        if (MultiplayerManager.Instance)
            StartCoroutine(SpawnNetworkPlayer());
    }

    private IEnumerator SpawnNetworkPlayer()
    {
        yield return new WaitForSeconds(1);

        OfflinePlayer.SetActive(false);

        // Photon looks up the prefab by name, so NetworkPlayerPrefab must match a networked
        // prefab.
        GameObject player = (GameObject)PhotonNetwork.Instantiate(NetworkPlayerPrefab, DefaultSpawnPoint.position, DefaultSpawnPoint.rotation, 0);
        NetworkFPC networkPlayerControl = player.GetComponent<NetworkFPC>();

        // send tools
        EventBus.DispatchEvent("OnLocalPlayerCreated", new BuildEventArgs
        {
            Origin = networkPlayerControl.Camera.transform,
            Controller = networkPlayerControl.BuildController.GetComponent<BuildController>(),
            HeaderObject = networkPlayerControl.HammerTool,
            BodyObject = networkPlayerControl.ConnectionTool,
            FooterObject = networkPlayerControl.PaintTool,
            ButtonObject = networkPlayerControl.GravityTool
        });
    }
}
