/*
 * Maps each ordered pair of block types to a connect handler and a disconnect handler, and runs
 * the matching handler when two Connection endpoints are linked or unlinked. The constructor fills
 * ConnectHandlers and DisconnectHandlers through RegisterBothWays, RegisterReversible and
 * RegisterSignalNetwork. RaiseConnect, RaiseConnectSignal and RaiseDisconnect look a handler up by
 * the two endpoints' Type values and call it. Each handler works out which endpoint plays which
 * role, updates the components on both blocks, and then records the link with DrawLine or erases
 * it with RemoveLine. Those two keep OutgoingConnections, IncomingConnections and OtherConnections
 * on both endpoints in step, and each handler passes RemoveLine the same source and target order
 * it gave DrawLine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ConnectionRules
{
    /// <summary>
    /// Every registration goes through RegisterHandler, which uses Dictionary.Add, so registering
    /// the same ordered type pair twice throws ArgumentException. The pairs below and the signal
    /// lists must not overlap.
    /// </summary>
    public ConnectionRules()
    {
        // RegisterBothWays stores the same handler under both key orders. That works here because
        // these handlers find each role by comparing Type, so the argument order does not matter
        // to them.
        this.RegisterBothWays(BlockType.Engine, BlockType.Bearing, new Action<Connection, Connection>(this.ConnectEngineAndBearing), new Action<Connection, Connection>(this.DisconnectEngineAndBearing));
        this.RegisterBothWays(BlockType.DriverSeat, BlockType.Engine, new Action<Connection, Connection>(this.ConnectSeatAndEngine), new Action<Connection, Connection>(this.DisconnectSeatAndEngine));
        this.RegisterBothWays(BlockType.DriverSeat, BlockType.Bearing, new Action<Connection, Connection>(this.ConnectSeatAndBearing), new Action<Connection, Connection>(this.DisconnectSeatAndBearing));
        this.RegisterBothWays(BlockType.DriverSeat, BlockType.Thruster, new Action<Connection, Connection>(this.ConnectSeatAndJetEngine), new Action<Connection, Connection>(this.DisconnectSeatAndJetEngine));
        this.RegisterBothWays(BlockType.Switch, BlockType.DriverSeat, new Action<Connection, Connection>(this.ConnectSwitchAndSeat), new Action<Connection, Connection>(this.DisconnectSwitchAndSeat));
        this.RegisterBothWays(BlockType.PushButton, BlockType.DriverSeat, new Action<Connection, Connection>(this.ConnectButtonAndSeat), new Action<Connection, Connection>(this.DisconnectButtonAndSeat));
        this.RegisterBothWays(BlockType.Controller, BlockType.Bearing, new Action<Connection, Connection>(this.ConnectControllerAndBearing), new Action<Connection, Connection>(this.DisconnectControllerAndBearing));
        this.RegisterBothWays(BlockType.DriverSeat, BlockType.Controller, new Action<Connection, Connection>(this.ConnectSeatAndController), new Action<Connection, Connection>(this.DisconnectSeatAndController));
        this.RegisterBothWays(BlockType.DriverSeat, BlockType.VK1_A_Jet, new Action<Connection, Connection>(this.ConnectSeatAndJetEngine), new Action<Connection, Connection>(this.DisconnectSeatAndJetEngine));
        // Camera and TV are the only pair registered here whose handlers skip the analytics event.
        this.RegisterBothWays(BlockType.Camera, BlockType.TV, new Action<Connection, Connection>(this.ConnectCameraAndScreen), new Action<Connection, Connection>(this.DisconnectCameraAndScreen));
        // Signal producers. They become the first element of every forward key in
        // RegisterSignalNetwork.
        List<BlockType> list = new List<BlockType>
        {
            BlockType.PushButton,
            BlockType.Switch,
            BlockType.Sensor
        };
        // Blocks that react to signals. Controller, Engine, Thruster and VK1_A_Jet also appear in
        // the seat pairs above, but with different partner types, so no key is repeated.
        List<BlockType> acceptors = new List<BlockType>
        {
            BlockType.Pixel,
            BlockType.FlashLights,
            BlockType.Cannon,
            BlockType.Controller,
            BlockType.VK1_A_Jet,
            BlockType.Thruster,
            BlockType.Engine,
            BlockType.StrobeLights,
            BlockType.SpeechBlock,
            BlockType.HoverEngine,
            BlockType.Beacon
        };
        // Logic blocks and Timer sit in the middle of the network: they receive from the senders,
        // feed the acceptors, and can be chained to each other.
        this.RegisterSignalNetwork(list, acceptors, new List<BlockType>
        {
            BlockType.LogicAnd,
            BlockType.LogicOr,
            BlockType.LogicXor,
            BlockType.LogicNand,
            BlockType.LogicNor,
            BlockType.LogicNxor,
            BlockType.Timer
        }, new Action<Connection, Connection>(this.ConnectSignalReceiver), new Action<Connection, Connection>(this.DisconnectSignalReceiver));
    }

    /// <summary>
    /// Links a signal producer to a receiver. Reversible registration guarantees that
    /// senderConnection is the producing side even when the user dragged from the receiver.
    /// </summary>
    public void ConnectSignalReceiver(Connection senderConnection, Connection receiverConnection)
    {
        // Silently ignores the link once the receiver has as many incoming lines as its limit. For
        // example, with a limit of 1 and one line already drawn, nothing happens.
        if (receiverConnection.IncomingConnections.Count >= receiverConnection.LimitIncomingConnections)
        {
            return;
        }
        SignalSender component = senderConnection.MainObject.GetComponent<SignalSender>();
        MultiSignalReceiver component2 = receiverConnection.MainObject.GetComponent<MultiSignalReceiver>();
        // The receiver is added to the sender's list, and then the sender's current state is
        // pushed at once with the sender's GUID. This makes a receiver attached to an already
        // active sender switch on without waiting for the next change.
        component.SignalReceivers.Add(component2);
        component2.InvokeSignalReceived(component.IsSignalActive, component.GetComponent<MultiBlock>().GUID);
        // The line takes the sender endpoint's own color rather than a fixed pair color.
        this.DrawLine(senderConnection, receiverConnection, senderConnection.Color);
        AnalyticsLogger.LogAnalyticsEvent(string.Format("{0} and {1} connected", senderConnection.Type.ToString(), receiverConnection.Type.ToString()));
    }

    private void DisconnectSeatAndBearing(Connection senderConnection, Connection receiverConnection)
    {
        // Roles are chosen by Type, so the result is the same whichever endpoint was passed first.
        Connection connection = (senderConnection.Type == BlockType.DriverSeat) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.Bearing) ? senderConnection : receiverConnection;
        DriverSeat component = connection.MainObject.GetComponent<DriverSeat>();
        Bearing component2 = connection2.MainObject.GetComponent<Bearing>();
        // These steps undo ConnectSeatAndBearing. IsNeutral set back to true is what lets an
        // engine, seat or controller claim the bearing again.
        connection2.IsBearingAndConnectedToSeat = false;
        component2.IsNeutral = true;
        component2.IsControlledBySeat = false;
        component2.RotationIcon.SetActive(false);
        component.Bearings.Remove(component2);
        // The joint is looked up on the bearing's parent block by the bearing's side. When a joint
        // exists, its drives go back to the loose setting so the bearing turns freely.
        ConfigurableJoint jointBySide = component2.ParentBlock.GetJointBySide(component2.Side);
        if (jointBySide != null)
        {
            jointBySide.angularXDrive = GameConfig.LooseJointDrive;
            jointBySide.angularYZDrive = GameConfig.LooseJointDrive;
        }
        // The seat is passed as the source because ConnectSeatAndBearing drew the line from the
        // seat.
        this.RemoveLine(connection, connection2);
        AnalyticsLogger.LogAnalyticsEvent("driver seat and bearing disconnected");
    }

    /// <summary>
    /// Builds every allowed signal link. It registers senders to receivers and senders to logic
    /// blocks, then logic blocks to receivers, and finally every ordered logic-to-logic pair. The
    /// first three groups use RegisterReversible, so the reverse key swaps the arguments back and
    /// the handler always sees the producer first.
    /// </summary>
    private void RegisterSignalNetwork(List<BlockType> senders, List<BlockType> receivers, List<BlockType> logicBlocks, Action<Connection, Connection> connectAction, Action<Connection, Connection> disconnectAction)
    {
        foreach (BlockType acceptedBlock in senders)
        {
            using (List<BlockType>.Enumerator enumerator2 = receivers.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    BlockType outputBlock = enumerator2.Current;
                    this.RegisterReversible(acceptedBlock, outputBlock, connectAction, disconnectAction);
                }
            }
            using (List<BlockType>.Enumerator enumerator2 = logicBlocks.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    BlockType outputBlock = enumerator2.Current;
                    this.RegisterReversible(acceptedBlock, outputBlock, connectAction, disconnectAction);
                }
            }
        }
        using (List<BlockType>.Enumerator enumerator3 = receivers.GetEnumerator())
        {
            while (enumerator3.MoveNext())
            {
                BlockType outputBlock = enumerator3.Current;
                using (List<BlockType>.Enumerator enumerator2 = logicBlocks.GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        BlockType other = enumerator2.Current;
                        this.RegisterReversible(other, outputBlock, connectAction, disconnectAction);
                    }
                }
            }
        }
        // Logic-to-logic pairs, self pairs included, are registered directly in both orders by the
        // nested loops. Which block acts as sender therefore depends on the order the user
        // connected them, and this is why DisconnectSignalReceiver tries both orientations. With 7
        // logic types this adds 49 keys.
        foreach (BlockType acceptedBlock2 in logicBlocks)
        {
            foreach (BlockType acceptedBlock3 in logicBlocks)
            {
                this.RegisterHandler(acceptedBlock2, acceptedBlock3, connectAction, disconnectAction);
            }
        }
    }

    /// <summary>
    /// Returns whichever endpoint is a Thruster or VK1_A_Jet, checking the sender first. It returns
    /// null when neither is a jet.
    /// </summary>
    private Connection GetJetConnection(Connection senderConnection, Connection receiverConnection)
    {
        List<BlockType> source = new List<BlockType>
        {
            BlockType.Thruster,
            BlockType.VK1_A_Jet
        };
        if (source.Contains(senderConnection.Type))
        {
            return senderConnection;
        }
        if (source.Contains(receiverConnection.Type))
        {
            return receiverConnection;
        }
        return null;
    }

    /// <summary>
    /// Marks the controller as driven by a seat and clears any active signal state. No
    /// incoming-line limit is checked for this pair.
    /// </summary>
    private void ConnectSeatAndController(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.DriverSeat) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.Controller) ? senderConnection : receiverConnection;
        DriverSeat component = connection.MainObject.GetComponent<DriverSeat>();
        Controller component2 = connection2.MainObject.GetComponent<Controller>();
        component2.IsInputConnected = true;
        component2.SignalActive = false;
        this.DrawLine(connection, connection2, GameConfig.GreenColor);
        AnalyticsLogger.LogAnalyticsEvent("driver seat and controller connected");
    }

    private void ConnectButtonAndSeat(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.PushButton) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.DriverSeat) ? senderConnection : receiverConnection;
        PushButton component = connection.MainObject.GetComponent<PushButton>();
        DriverSeat component2 = connection2.MainObject.GetComponent<DriverSeat>();
        // Caps the seat at 10 entries: a count of 9 still accepts one more, while a count of 10 is
        // rejected. Switches share this Buttons list, but ConnectSwitchAndSeat does not check the
        // cap.
        if (component2.Buttons.Count > 9)
        {
            return;
        }
        component2.Buttons.Add(component.gameObject);
        // Index is 1-based and equals the list length after the add. The first button gets 1.
        component.Index = component2.Buttons.Count;
        this.DrawLine(connection, connection2, GameConfig.PurpleColor);
        AnalyticsLogger.LogAnalyticsEvent("button and driverseat connected");
    }

    private void DisconnectButtonAndSeat(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.PushButton) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.DriverSeat) ? senderConnection : receiverConnection;
        PushButton component = connection.MainObject.GetComponent<PushButton>();
        DriverSeat component2 = connection2.MainObject.GetComponent<DriverSeat>();
        // After the removal, every remaining entry, whether a PushButton or a Switcher, is
        // renumbered 1..n so the indices stay dense. For example, with indices 1, 2 and 3,
        // removing 2 leaves the others as 1 and 2. The removed button gets -1.
        component2.Buttons.Remove(component.gameObject);
        component.Index = -1;
        for (int i = 0; i < component2.Buttons.Count; i++)
        {
            GameObject gameObject = component2.Buttons[i];
            PushButton component3 = gameObject.GetComponent<PushButton>();
            if (component3)
            {
                component3.Index = i + 1;
            }
            Switcher component4 = gameObject.GetComponent<Switcher>();
            if (component4)
            {
                component4.Index = i + 1;
            }
        }
        this.RemoveLine(connection, connection2);
        AnalyticsLogger.LogAnalyticsEvent("button and driverseat disconnected");
    }

    /// <summary>
    /// Same bookkeeping as ConnectButtonAndSeat, with no size cap and a pink line. Switches and
    /// buttons are numbered together in one sequence.
    /// </summary>
    private void ConnectSwitchAndSeat(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.Switch) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.DriverSeat) ? senderConnection : receiverConnection;
        Switcher component = connection.MainObject.GetComponent<Switcher>();
        DriverSeat component2 = connection2.MainObject.GetComponent<DriverSeat>();
        component2.Buttons.Add(component.gameObject);
        component.Index = component2.Buttons.Count;
        this.DrawLine(connection, connection2, GameConfig.PinkColor);
        AnalyticsLogger.LogAnalyticsEvent("switcher and driverseat connected");
    }

    private void DisconnectSwitchAndSeat(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.Switch) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.DriverSeat) ? senderConnection : receiverConnection;
        Switcher component = connection.MainObject.GetComponent<Switcher>();
        DriverSeat component2 = connection2.MainObject.GetComponent<DriverSeat>();
        component2.Buttons.Remove(component.gameObject);
        component.Index = -1;
        // Renumbers the shared list exactly as DisconnectButtonAndSeat does, because either kind
        // of entry may follow the removed switch.
        for (int i = 0; i < component2.Buttons.Count; i++)
        {
            GameObject gameObject = component2.Buttons[i];
            PushButton component3 = gameObject.GetComponent<PushButton>();
            if (component3)
            {
                component3.Index = i + 1;
            }
            Switcher component4 = gameObject.GetComponent<Switcher>();
            if (component4)
            {
                component4.Index = i + 1;
            }
        }
        this.RemoveLine(connection, connection2);
        AnalyticsLogger.LogAnalyticsEvent("switcher and driverseat disconnected");
    }

    private void DisconnectSeatAndController(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.DriverSeat) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.Controller) ? senderConnection : receiverConnection;
        DriverSeat component = connection.MainObject.GetComponent<DriverSeat>();
        Controller component2 = connection2.MainObject.GetComponent<Controller>();
        // Undoes ConnectSeatAndController. Clearing SignalActive stops the controller from keeping
        // a state the seat had set.
        component2.IsInputConnected = false;
        component2.SignalActive = false;
        this.RemoveLine(connection, connection2);
        AnalyticsLogger.LogAnalyticsEvent("driver seat and controller disconnected");
    }

    private void ConnectControllerAndBearing(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.Controller) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.Bearing) ? senderConnection : receiverConnection;
        Controller component = connection.MainObject.GetComponent<Controller>();
        Bearing component2 = connection2.MainObject.GetComponent<Bearing>();
        // A bearing already driven by an engine, seat or controller is not neutral, so each
        // bearing has at most one driver at a time.
        if (!component2.IsNeutral)
        {
            Debug.Log("not neutral");
            return;
        }
        // A controller accepts at most 99 bearings. At 99, the request is ignored.
        if (component.Bearings.Count == 99)
        {
            return;
        }
        connection2.IsBearingAndConnectedToController = true;
        component2.IsNeutral = false;
        component2.IsControlledByController = true;
        component2.RotationIcon.SetActive(true);
        // Index is read from Bearings.Count after AddBearingSevenSlotsAlt, so it is the 1-based
        // count at that moment. The bearing's connection GUID is passed as a string.
        component.AddBearingSevenSlotsAlt(component2, connection2.GUID.ToString());
        component2.Index = component.Bearings.Count;
        ConfigurableJoint jointBySide = component2.ParentBlock.GetJointBySide(component2.Side);
        if (jointBySide != null)
        {
            jointBySide.angularXDrive = GameConfig.HeavyJointDrive;
            jointBySide.angularYZDrive = GameConfig.HeavyJointDrive;
            // The heavy drive is applied, and the target rotation is reset to identity so the
            // joint starts from its rest angle.
            jointBySide.targetRotation = Quaternion.identity;
        }
        this.DrawLine(connection, connection2, GameConfig.VioletColor);
        AnalyticsLogger.LogAnalyticsEvent("controller and bearing connected");
    }

    private void DisconnectControllerAndBearing(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.Controller) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.Bearing) ? senderConnection : receiverConnection;
        Controller component = connection.MainObject.GetComponent<Controller>();
        Bearing component2 = connection2.MainObject.GetComponent<Bearing>();
        component2.IsNeutral = true;
        connection2.IsBearingAndConnectedToController = false;
        component2.IsControlledByController = false;
        component2.RotationIcon.SetActive(false);
        // Entries left in Bearings are renumbered 1..n. An entry whose Target is null or destroyed
        // fails Unity's bool check and is skipped, but it still uses up its number.
        component.RemoveBearingThird(component2);
        component2.Index = -1;
        for (int i = 0; i < component.Bearings.Count; i++)
        {
            Controller.BearingEntry bearingEntry = component.Bearings[i];
            Bearing target = bearingEntry.Target;
            if (target)
            {
                target.Index = i + 1;
            }
        }
        ConfigurableJoint jointBySide = component2.ParentBlock.GetJointBySide(component2.Side);
        if (jointBySide != null)
        {
            jointBySide.angularXDrive = GameConfig.LooseJointDrive;
            jointBySide.angularYZDrive = GameConfig.LooseJointDrive;
        }
        this.RemoveLine(connection, connection2);
        AnalyticsLogger.LogAnalyticsEvent("controller and bearing disconnected");
    }

    /// <summary>
    /// Hands a neutral bearing to an engine. The engine then lists it in Bearings and the joint
    /// gets the stiff drive.
    /// </summary>
    private void ConnectEngineAndBearing(Connection senderConnection, Connection receiverConnection)
    {
        Debug.Log("connect engine and bearing");
        Connection connection = (senderConnection.Type == BlockType.Engine) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.Bearing) ? senderConnection : receiverConnection;
        Bearing component = connection2.MainObject.GetComponent<Bearing>();
        if (!component.IsNeutral)
        {
            Debug.Log("not neutral");
            return;
        }
        Block parentBlock = component.ParentBlock;
        Engine component2 = connection.MainObject.GetComponent<Engine>();
        // The bearing is added to the engine's list before the flags are set. The early return
        // above guarantees the bearing was neutral.
        component2.Bearings.Add(component);
        connection2.IsBearingAndConnectedToEngine = true;
        component.RotationIcon.SetActive(true);
        component.IsNeutral = false;
        component.IsControlledByEngine = true;
        ConfigurableJoint jointBySide = component.ParentBlock.GetJointBySide(component.Side);
        if (jointBySide != null)
        {
            jointBySide.angularXDrive = GameConfig.StiffJointDrive;
            jointBySide.angularYZDrive = GameConfig.StiffJointDrive;
        }
        this.DrawLine(connection, connection2, GameConfig.GoldColor);
        AnalyticsLogger.LogAnalyticsEvent("engine and bearing connected");
    }

    /// <summary>
    /// Works with either argument order. It first treats senderConnection as the SignalSender. If
    /// that sender does not hold the receiver, it swaps the roles, which is needed for
    /// logic-to-logic links registered without reversal.
    /// </summary>
    public void DisconnectSignalReceiver(Connection senderConnection, Connection receiverConnection)
    {
        SignalSender component = senderConnection.MainObject.GetComponent<SignalSender>();
        MultiSignalReceiver component2 = receiverConnection.MainObject.GetComponent<MultiSignalReceiver>();
        if (component.SignalReceivers.Contains(component2))
        {
            component.SignalReceivers.Remove(component2);
            Guid guid = component.GetComponent<MultiBlock>().GUID;
            // The receiver first gets a false signal from this GUID and is then told the input is
            // gone, so it does not keep the sender's last active state.
            component2.InvokeSignalReceived(false, guid);
            component2.InvokeInputRemoved(guid);
            this.RemoveLine(senderConnection, receiverConnection);
        }
        else
        {
            component = receiverConnection.MainObject.GetComponent<SignalSender>();
            component2 = senderConnection.MainObject.GetComponent<MultiSignalReceiver>();
            if (component.SignalReceivers.Contains(component2))
            {
                component.SignalReceivers.Remove(component2);
                Guid guid2 = component.GetComponent<MultiBlock>().GUID;
                component2.InvokeSignalReceived(false, guid2);
                component2.InvokeInputRemoved(guid2);
                // The line was drawn from the block that is now known to be the producer, so
                // RemoveLine gets that block first.
                this.RemoveLine(receiverConnection, senderConnection);
            }
            else
            {
                // Neither orientation matched, so only a warning is logged; lists and lines are
                // left as they are. The analytics event below is still sent.
                Debug.LogWarning("I don't know how to disconnect it");
            }
        }
        AnalyticsLogger.LogAnalyticsEvent(string.Format("{0} and {1} disconnected", senderConnection.Type.ToString(), receiverConnection.Type.ToString()));
    }

    private void ConnectCameraAndScreen(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.Camera) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.TV) ? senderConnection : receiverConnection;
        // A TV whose incoming lines already reach its limit ignores further cameras.
        if (connection2.IncomingConnections.Count >= connection2.LimitIncomingConnections)
        {
            return;
        }
        SecurityCamera component = connection.MainObject.GetComponent<SecurityCamera>();
        ScreenTexture component2 = connection2.MainObject.GetComponent<ScreenTexture>();
        // The camera renders into the screen's RenderTexture instead of the display. Disconnect
        // sets targetTexture back to null.
        component.Camera.targetTexture = component2.RenderTexture;
        component2.Connect();
        // Uses the sender endpoint's color, which may belong to either the camera or the TV
        // depending on the drag direction.
        this.DrawLine(connection, connection2, senderConnection.Color);
    }

    private void DisconnectCameraAndScreen(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.Camera) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.TV) ? senderConnection : receiverConnection;
        SecurityCamera component = connection.MainObject.GetComponent<SecurityCamera>();
        ScreenTexture component2 = connection2.MainObject.GetComponent<ScreenTexture>();
        component2.Disconnect();
        component.Camera.targetTexture = null;
        this.RemoveLine(connection, connection2);
    }

    /// <summary>
    /// Writes one key into both dictionaries, so a pair always has both a connect handler and a
    /// disconnect handler, or neither. Dictionary.Add throws if the ordered pair already exists.
    /// </summary>
    private void RegisterHandler(BlockType firstType, BlockType secondType, Action<Connection, Connection> connectAction, Action<Connection, Connection> disconnectAction)
    {
        ValuePair key = new ValuePair
        {
            First = firstType,
            Second = secondType
        };
        this.ConnectHandlers.Add(key, connectAction);
        this.DisconnectHandlers.Add(key, disconnectAction);
    }

    /// <summary>
    /// Does the same lookup and call as RaiseConnect. The indexer throws KeyNotFoundException for
    /// an unregistered pair, so call HasHandler first.
    /// </summary>
    public void RaiseConnectSignal(Connection senderConnection, Connection receiverConnection)
    {
        this.ConnectHandlers[new ValuePair
        {
            First = senderConnection.Type,
            Second = receiverConnection.Type
        }](senderConnection, receiverConnection);
    }

    /// <summary>
    /// The key is ordered (sender type, receiver type). A pair registered only one way cannot be
    /// found with the endpoints swapped.
    /// </summary>
    public void RaiseDisconnect(Connection senderConnection, Connection receiverConnection)
    {
        this.DisconnectHandlers[new ValuePair
        {
            First = senderConnection.Type,
            Second = receiverConnection.Type
        }](senderConnection, receiverConnection);
    }

    /// <summary>
    /// Checks only ConnectHandlers. Because RegisterHandler fills both dictionaries together, a
    /// true result also means a disconnect handler exists.
    /// </summary>
    public bool HasHandler(Connection senderConnection, Connection receiverConnection)
    {
        return this.ConnectHandlers.ContainsKey(new ValuePair
        {
            First = senderConnection.Type,
            Second = receiverConnection.Type
        });
    }

    public void RaiseConnect(Connection senderConnection, Connection receiverConnection)
    {
        this.ConnectHandlers[new ValuePair
        {
            First = senderConnection.Type,
            Second = receiverConnection.Type
        }](senderConnection, receiverConnection);
    }

    /// <summary>
    /// The forward key calls the handlers directly. The reverse key calls wrappers that swap the
    /// arguments, so the handler always receives the firstType endpoint first, whichever end the
    /// user picked.
    /// </summary>
    private void RegisterReversible(BlockType firstType, BlockType secondType, Action<Connection, Connection> connectAction, Action<Connection, Connection> disconnectAction)
    {
        ConnectionRules.ReversedHandlerPair pair = new ConnectionRules.ReversedHandlerPair();
        pair.ConnectAction = connectAction;
        pair.DisconnectAction = disconnectAction;
        this.RegisterHandler(firstType, secondType, pair.ConnectAction, pair.DisconnectAction);
        this.RegisterHandler(secondType, firstType, new Action<Connection, Connection>(pair.ReverseConnect18), new Action<Connection, Connection>(pair.ReverseDisconnect03));
    }

    private void DisconnectSeatAndJetEngine(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.DriverSeat) ? senderConnection : receiverConnection;
        Connection connection2 = this.GetJetConnection(senderConnection, receiverConnection);
        DriverSeat component = connection.MainObject.GetComponent<DriverSeat>();
        JetEngine component2 = connection2.MainObject.GetComponent<JetEngine>();
        component2.IsDriverSeatConnected = false;
        // After the seat is removed, the jet is turned on, which is the reverse of the off state
        // set when the seat was connected.
        component2.IsEngineOn = true;
        this.RemoveLine(connection, connection2);
        AnalyticsLogger.LogAnalyticsEvent("driver seat and jet engine disconnected");
    }

    private void ConnectSeatAndBearing(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.DriverSeat) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.Bearing) ? senderConnection : receiverConnection;
        DriverSeat component = connection.MainObject.GetComponent<DriverSeat>();
        Bearing component2 = connection2.MainObject.GetComponent<Bearing>();
        // Only a neutral bearing can be claimed. Otherwise the call returns without drawing a
        // line.
        if (!component2.IsNeutral)
        {
            return;
        }
        connection2.IsBearingAndConnectedToSeat = true;
        component2.IsNeutral = false;
        component2.IsControlledBySeat = true;
        component2.RotationIcon.SetActive(true);
        component.Bearings.Add(component2);
        ConfigurableJoint jointBySide = component2.ParentBlock.GetJointBySide(component2.Side);
        if (jointBySide != null)
        {
            // Seat-driven bearings use the spring drive with the target rotation reset to
            // identity. Engine-driven ones use stiff, controller-driven ones use heavy, and a free
            // bearing uses loose.
            jointBySide.angularXDrive = GameConfig.SpringJointDrive;
            jointBySide.angularYZDrive = GameConfig.SpringJointDrive;
            jointBySide.targetRotation = Quaternion.identity;
        }
        this.DrawLine(connection, connection2, GameConfig.GreenColor);
        AnalyticsLogger.LogAnalyticsEvent("driver seat and bearing connected");
    }

    private void DisconnectEngineAndBearing(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.Engine) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.Bearing) ? senderConnection : receiverConnection;
        Bearing component = connection2.MainObject.GetComponent<Bearing>();
        Block parentBlock = component.ParentBlock;
        Engine component2 = connection.MainObject.GetComponent<Engine>();
        component2.Bearings.Remove(component);
        // The bearing's side speed is set to 0 on the parent block, so it stops turning before the
        // joint is loosened.
        parentBlock.SetSpeed(component.Side, 0f);
        connection2.IsBearingAndConnectedToEngine = false;
        component.RotationIcon.SetActive(false);
        component.IsNeutral = true;
        component.IsControlledByEngine = false;
        ConfigurableJoint jointBySide = component.ParentBlock.GetJointBySide(component.Side);
        if (jointBySide != null)
        {
            jointBySide.angularXDrive = GameConfig.LooseJointDrive;
            jointBySide.angularYZDrive = GameConfig.LooseJointDrive;
        }
        this.RemoveLine(connection, connection2);
        AnalyticsLogger.LogAnalyticsEvent("engine and bearing disconnected");
    }

    private void ConnectSeatAndEngine(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.DriverSeat) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.Engine) ? senderConnection : receiverConnection;
        DriverSeat component = connection.MainObject.GetComponent<DriverSeat>();
        Engine component2 = connection2.MainObject.GetComponent<Engine>();
        // Any incoming line, not only another seat, blocks the link. The seat is drawn as the
        // source, so its line becomes the engine's one incoming connection.
        if (connection2.IncomingConnections.Count > 0)
        {
            return;
        }
        component2.IsDriverSeatConnected = true;
        // Connecting sets CurrentSpeed to 0. DisconnectSeatAndEngine restores BaseSpeed.
        component2.CurrentSpeed = 0f;
        this.DrawLine(connection, connection2, GameConfig.GreenColor);
        AnalyticsLogger.LogAnalyticsEvent("driver seat and engine connected");
    }

    private void DisconnectSeatAndEngine(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.DriverSeat) ? senderConnection : receiverConnection;
        Connection connection2 = (senderConnection.Type == BlockType.Engine) ? senderConnection : receiverConnection;
        DriverSeat component = connection.MainObject.GetComponent<DriverSeat>();
        Engine component2 = connection2.MainObject.GetComponent<Engine>();
        component2.IsDriverSeatConnected = false;
        component2.CurrentSpeed = component2.BaseSpeed;
        this.RemoveLine(connection, connection2);
        AnalyticsLogger.LogAnalyticsEvent("driver seat and engine disconnected");
    }

    private void RegisterBothWays(BlockType firstType, BlockType secondType, Action<Connection, Connection> connectAction, Action<Connection, Connection> disconnectAction)
    {
        this.RegisterHandler(firstType, secondType, connectAction, disconnectAction);
        this.RegisterHandler(secondType, firstType, connectAction, disconnectAction);
    }

    /// <summary>
    /// Undoes DrawLine for one source-target pair. The caller must pass the same order DrawLine
    /// used, because the incoming entry found on the target is dereferenced to destroy the line.
    /// </summary>
    private void RemoveLine(Connection senderConnection, Connection receiverConnection)
    {
        ConnectionRules.ConnectionMatcher matcher = new ConnectionRules.ConnectionMatcher();
        matcher.Target = receiverConnection;
        matcher.Source = senderConnection;
        // Finds the first outgoing entry pointing at the target. If there is none, FirstOrDefault
        // returns null and the Remove below removes nothing.
        ConnectionLinerendererCombination item = matcher.Source.OutgoingConnections.FirstOrDefault(new Func<ConnectionLinerendererCombination, bool>(matcher.IsTargetPeer38));
        Debug.Log("outgoing count: " + matcher.Source.OutgoingConnections.Count);
        matcher.Source.OutgoingConnections.Remove(item);
        Debug.Log("outgoing count after remove: " + matcher.Source.OutgoingConnections.Count);
        ConnectionLinerendererCombination connectionLinerendererCombination = matcher.Target.IncomingConnections.FirstOrDefault(new Func<ConnectionLinerendererCombination, bool>(matcher.IsSourcePeer29));
        matcher.Target.IncomingConnections.Remove(connectionLinerendererCombination);
        // Both entries share one LineRenderer, so destroying it once clears the visible line for
        // both sides.
        UnityEngine.Object.Destroy(connectionLinerendererCombination.LineRenderer.gameObject);
        // List.Remove drops only the first occurrence, so each call undoes exactly one DrawLine
        // even if the same pair was linked twice.
        matcher.Source.OtherConnections.Remove(matcher.Target);
        matcher.Target.OtherConnections.Remove(matcher.Source);
    }

    private void ConnectSeatAndJetEngine(Connection senderConnection, Connection receiverConnection)
    {
        Connection connection = (senderConnection.Type == BlockType.DriverSeat) ? senderConnection : receiverConnection;
        Connection connection2 = this.GetJetConnection(senderConnection, receiverConnection);
        DriverSeat component = connection.MainObject.GetComponent<DriverSeat>();
        JetEngine component2 = connection2.MainObject.GetComponent<JetEngine>();
        // A jet that already has any incoming line is left unchanged. Otherwise the seat takes
        // control and the engine starts off.
        if (connection2.IncomingConnections.Count > 0)
        {
            return;
        }
        component2.IsDriverSeatConnected = true;
        component2.IsEngineOn = false;
        this.DrawLine(connection, connection2, GameConfig.GreenColor);
        AnalyticsLogger.LogAnalyticsEvent("driver seat and jet engine connected");
    }

    /// <summary>
    /// Creates one line object per link and records it on both endpoints. The sender gets an
    /// outgoing entry pointing at the receiver, the receiver gets an incoming entry pointing back,
    /// and both entries share the same LineRenderer.
    /// </summary>
    private void DrawLine(Connection senderConnection, Connection receiverConnection, Color color)
    {
        LineRenderer component = UnityEngine.Object.Instantiate<GameObject>(this.LinePrefab).GetComponent<LineRenderer>();
        // Renderer.material gives this instance its own material copy, so recoloring does not
        // change the prefab's shared material. The color is also stored on LineRendererInit.
        component.material.color = color;
        LineRendererInit component2 = component.gameObject.GetComponent<LineRendererInit>();
        component2.Color = color;
        component2.Inited = true;
        // The endpoints are set from the two connection positions at the moment of drawing.
        component.SetPosition(0, senderConnection.transform.position);
        component.SetPosition(1, receiverConnection.transform.position);
        senderConnection.OutgoingConnections.Add(new ConnectionLinerendererCombination(receiverConnection, component));
        receiverConnection.IncomingConnections.Add(new ConnectionLinerendererCombination(senderConnection, component));
        // OtherConnections is symmetric: each side lists the other, and RemoveLine removes both
        // entries.
        senderConnection.OtherConnections.Add(receiverConnection);
        receiverConnection.OtherConnections.Add(senderConnection);
    }

    /// <summary>
    /// Keyed by the ordered pair (sender type, receiver type). Every key here also exists in
    /// DisconnectHandlers.
    /// </summary>
    public Dictionary<ValuePair, Action<Connection, Connection>> ConnectHandlers = new Dictionary<ValuePair, Action<Connection, Connection>>();

    public Dictionary<ValuePair, Action<Connection, Connection>> DisconnectHandlers = new Dictionary<ValuePair, Action<Connection, Connection>>();

    /// <summary>
    /// Must be assigned before any connect handler runs, and the prefab must carry both a
    /// LineRenderer and a LineRendererInit component.
    /// </summary>
    public GameObject LinePrefab;

    /// <summary>
    /// Holds one forward connect and disconnect pair, and exposes wrappers that call them with the
    /// two arguments swapped. It is used for the reverse key in RegisterReversible.
    /// </summary>
    private sealed class ReversedHandlerPair
    {
        internal void ReverseDisconnect03(Connection first, Connection second)
        {
            this.DisconnectAction(second, first);
        }

        internal void ReverseConnect18(Connection first, Connection second)
        {
            this.ConnectAction(second, first);
        }

        public Action<Connection, Connection> ConnectAction;

        public Action<Connection, Connection> DisconnectAction;
    }

    /// <summary>
    /// Holds the two endpoints of one RemoveLine call so its predicates can match entries by their
    /// Connection.
    /// </summary>
    private sealed class ConnectionMatcher
    {
        internal bool IsSourcePeer29(ConnectionLinerendererCombination combination)
        {
            return combination.Connection == this.Source;
        }

        internal bool IsTargetPeer38(ConnectionLinerendererCombination combination)
        {
            return combination.Connection == this.Target;
        }

        public Connection Target;

        public Connection Source;
    }
}
