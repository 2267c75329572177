// Stand-in for Photon Chat: a ChatClient whose requests answer its listener when Service() pumps its queue —
// connecting, subscribing, its own published messages coming back on subscribed channels, and friends' status
// as this client knows it (its own user's status, everyone else offline). Nothing crosses a network.
using System;
using System.Collections.Generic;
using System.Text;
using ExitGames.Client.Photon;

namespace Photon.Chat
{
    public enum ChatState { Uninitialized, ConnectingToFrontEnd, ConnectedToFrontEnd, Disconnecting, Disconnected }

    public static class ChatUserStatus
    {
        public const int Offline = 0, Invisible = 1, Online = 2, Away = 3, DND = 4, LFG = 5, Playing = 6;
    }

    public class AuthenticationValues
    {
        public string UserId;
        public AuthenticationValues() { }
        public AuthenticationValues(string userId) { UserId = userId; }
    }

    public interface IChatClientListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnDisconnected();
        void OnConnected();
        void OnChatStateChange(ChatState state);
        void OnGetMessages(string channelName, string[] senders, object[] messages);
        void OnPrivateMessage(string sender, object message, string channelName);
        void OnSubscribed(string[] channels, bool[] results);
        void OnUnsubscribed(string[] channels);
        void OnStatusUpdate(string user, int status, bool gotMessage, object message);
        void OnUserSubscribed(string channel, string user);
        void OnUserUnsubscribed(string channel, string user);
    }

    public class ChatChannel
    {
        public readonly string Name;
        public readonly List<string> Senders = new List<string>();
        public readonly List<object> Messages = new List<object>();
        public ChatChannel(string name) { Name = name; }
        public int MessageCount => Messages.Count;
        public void Add(string sender, object message) { Senders.Add(sender); Messages.Add(message); }

        public string ToStringMessages()
        {
            var text = new StringBuilder();
            for (int i = 0; i < Messages.Count; i++) text.AppendLine(Senders[i] + ": " + Messages[i]);
            return text.ToString();
        }
    }

    public class ChatClient
    {
        readonly IChatClientListener listener;
        readonly Queue<Action> queue = new Queue<Action>();
        int status;
        object statusMessage;
        public string ChatRegion = "EU";
        /// <summary>
        /// Nothing here reads this, so every DebugReturn reaches the listener whatever its level;
        /// Photon Chat filters its debug output by it.
        /// </summary>
        public DebugLevel DebugOut = DebugLevel.ERROR;
        public readonly Dictionary<string, ChatChannel> PublicChannels = new Dictionary<string, ChatChannel>();
        public ChatState State { get; private set; }
        public AuthenticationValues AuthValues { get; set; }
        public string UserId => AuthValues?.UserId;
        public bool CanChat => State == ChatState.ConnectedToFrontEnd;

        /// <summary>
        /// The protocol is ignored, and no transport is opened.
        /// </summary>
        public ChatClient(IChatClientListener listener, ConnectionProtocol protocol = ConnectionProtocol.Udp) { this.listener = listener; }

        // Answers only what was asked before this call; what the answers ask waits for the next Service().
        public void Service()
        {
            for (int n = queue.Count; n > 0; n--) queue.Dequeue()();
        }

        void Change(ChatState state)
        {
            State = state;
            listener.OnChatStateChange(state);
        }

        bool Ask(Action answer)
        {
            if (!CanChat) { listener.DebugReturn(DebugLevel.ERROR, "Chat is not connected: " + State); return false; }
            queue.Enqueue(answer);
            return true;
        }

        /// <summary>
        /// appId and appVersion are not read, and the client connects with no name-server or
        /// authentication step.
        /// </summary>
        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            if (State != ChatState.Uninitialized && State != ChatState.Disconnected) return false;
            AuthValues = authValues;
            Change(ChatState.ConnectingToFrontEnd);
            queue.Enqueue(() =>
            {
                if (State != ChatState.ConnectingToFrontEnd) return;
                Change(ChatState.ConnectedToFrontEnd);
                listener.OnConnected();
            });
            return true;
        }

        public void Disconnect()
        {
            if (State == ChatState.Uninitialized || State == ChatState.Disconnected) return;
            Change(ChatState.Disconnecting);
            queue.Enqueue(() =>
            {
                PublicChannels.Clear();
                Change(ChatState.Disconnected);
                listener.OnDisconnected();
            });
        }

        public bool Subscribe(string[] channels) => Subscribe(channels, 0);
        /// <summary>
        /// messagesFromHistory is ignored, so no past messages arrive, and every channel reports
        /// success. The service can send up to that many history messages and can report a failure
        /// for each channel.
        /// </summary>
        public bool Subscribe(string[] channels, int messagesFromHistory) => Ask(() =>
        {
            foreach (string name in channels) if (!PublicChannels.ContainsKey(name)) PublicChannels[name] = new ChatChannel(name);
            listener.OnSubscribed(channels, Array.ConvertAll(channels, name => true));
        });

        public bool Unsubscribe(string[] channels) => Ask(() =>
        {
            foreach (string name in channels) PublicChannels.Remove(name);
            listener.OnUnsubscribed(channels);
        });

        public bool TryGetChannel(string channelName, out ChatChannel channel) => PublicChannels.TryGetValue(channelName, out channel);

        public bool PublishMessage(string channelName, object message) => Ask(() =>
        {
            if (!PublicChannels.TryGetValue(channelName, out ChatChannel channel)) return;
            channel.Add(UserId, message);
            listener.OnGetMessages(channelName, new[] { UserId }, new[] { message });
        });

        public bool SetOnlineStatus(int status) => SetOnlineStatus(status, null);
        /// <summary>
        /// The status is only stored for AddFriends below; the service sends it on to this user's
        /// friends.
        /// </summary>
        public bool SetOnlineStatus(int status, object message)
        {
            if (!CanChat) return false;
            this.status = status;
            statusMessage = message;
            return true;
        }

        public bool AddFriends(string[] friends) => Ask(() =>
        {
            foreach (string friend in friends)
                if (friend == UserId) listener.OnStatusUpdate(friend, status, statusMessage != null, statusMessage);
                else listener.OnStatusUpdate(friend, ChatUserStatus.Offline, false, null);
        });
    }
}
