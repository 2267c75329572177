// Stand-in for PUN's views: PhotonView (this client's when PhotonNetwork.Instantiate made it; RPCs run the [PunRPC]
// methods on its GameObject at once when the target includes this client), MonoBehaviourPun,
// MonoBehaviourPunCallbacks (a callback target while enabled, as in PUN), IPunObservable and PhotonStream.
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public enum RpcTarget { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

    [AttributeUsage(AttributeTargets.Method)] public class PunRPC : Attribute { }

    public struct PhotonMessageInfo
    {
        public Player Sender;
        public PhotonView photonView;
    }

    public interface IPunObservable { void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info); }

    public class PhotonStream
    {
        readonly List<object> values = new List<object>();
        int next;
        public bool IsWriting { get; }
        public bool IsReading => !IsWriting;
        public int Count => values.Count;

        public PhotonStream(bool write, object[] incomingData)
        {
            IsWriting = write;
            if (incomingData != null) values.AddRange(incomingData);
        }

        public void SendNext(object obj)
        {
            if (IsWriting) values.Add(obj);
            else Debug.LogError("Error: you cannot write/send to a stream that IsReading!");
        }

        public object ReceiveNext()
        {
            if (!IsWriting) return values[next++];
            Debug.LogError("Error: you cannot read this stream that you are writing!");
            return null;
        }

        public object[] ToArray() => values.ToArray();
    }

    public class PhotonView : MonoBehaviour
    {
        internal bool mine;
        public int ViewID;
        public List<Component> ObservedComponents = new List<Component>();
        public Player Owner { get; internal set; }
        public object[] InstantiationData { get; internal set; }
        public bool IsMine => mine || PhotonNetwork.instantiating;

        public static PhotonView Get(Component component) => component.GetComponentInParent<PhotonView>();

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            // Others and OthersBuffered run nothing, since no remote client exists. Every other
            // target runs here at once. So MasterClient runs even when this client is not the
            // master, and AllViaServer runs without waiting for the server's echo. In PUN, the
            // first runs only on the master client, and the second runs locally only when the
            // server sends it back.
            if (target == RpcTarget.Others || target == RpcTarget.OthersBuffered) return;
            var info = new PhotonMessageInfo { Sender = PhotonNetwork.LocalPlayer, photonView = this };
            bool found = false;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    object[] args = ps.Length > 0 && ps[^1].ParameterType == typeof(PhotonMessageInfo) ? [.. parameters, info] : parameters;
                    found = true;
                    try { m.Invoke(mb, args); }
                    catch (TargetInvocationException e) { FrameLoop.Report(e.InnerException); }
                }
            if (!found) Debug.LogError("PhotonView with ID " + ViewID + " has no (non-static) method \"" + methodName + "\" marked with the [PunRPC](C#) attribute!");
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        PhotonView view;
        public PhotonView photonView => view != null ? view : (view = PhotonView.Get(this));
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun, IConnectionCallbacks, IMatchmakingCallbacks, IInRoomCallbacks, ILobbyCallbacks
    {
        public virtual void OnEnable() => PhotonNetwork.AddCallbackTarget(this);
        public virtual void OnDisable() => PhotonNetwork.RemoveCallbackTarget(this);
        public virtual void OnConnected() { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnLeftLobby() { }
        public virtual void OnRoomListUpdate(List<RoomInfo> roomList) { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
        public virtual void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged) { }
        public virtual void OnMasterClientSwitched(Player newMasterClient) { }
    }
}
