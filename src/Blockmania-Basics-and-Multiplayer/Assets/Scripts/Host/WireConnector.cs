/*
 * Lets a player aim at block connection points and wire them together. Each Scan method is meant
 * to be called repeatedly. It first redraws the wire from AnchorTransform toward
 * SelectedConnection, or toward a point ahead of AimTransform, and then raycasts along
 * AimTransform.forward to update SelectedConnection, its hover highlight and PlacementMarker. The
 * CycleLinkStep methods read that selection. The first call with something selected stores it as
 * the anchor and sets IsLinking. A later call on a different connection asks Graph whether the
 * pair has a handler and then links or unlinks them. The Apply and Toggle methods act on the
 * selected connection's bearing, toggling a multiplier on its parent block.
 */
using UnityEngine;

public class WireConnector : MonoBehaviour
{
    /// <summary>
    /// Drawn between the anchor and the moving end. The Scan methods write its positions 0 and 1,
    /// and the CycleLinkStep methods show or hide its GameObject.
    /// </summary>
    public LineRenderer WireLine;
    /// <summary>
    /// The connection a link starts from. The methods here assign it only from
    /// SelectedConnection.transform, so completing a link expects a Connection on this transform.
    /// </summary>
    public Transform AnchorTransform;
    /// <summary>
    /// True while a link has been started and the wire should follow the aim. The Scan methods
    /// clear it when AnchorTransform has become null.
    /// </summary>
    public bool IsLinking;
    /// <summary>
    /// Origin and direction of every raycast, and the base of the wire's free end when nothing is
    /// selected.
    /// </summary>
    public Transform AimTransform;
    /// <summary>
    /// Layer filter passed to Physics.Raycast. A connection whose collider is on a layer outside
    /// this mask can never become selected.
    /// </summary>
    public LayerMask ConnectionMask;
    /// <summary>
    /// The Connection under the aim, kept up to date by the Scan methods and read by every other
    /// method. It receives Hover(true) when it becomes selected and Hover(false) when it is
    /// replaced or cleared.
    /// </summary>
    public Connection SelectedConnection;
    public GameObject AuxiliaryObject;
    /// <summary>
    /// Answers whether two connections may be linked (HasHandler) and raises the connect or
    /// disconnect for them.
    /// </summary>
    public ConnectionRules Graph;
    /// <summary>
    /// Hidden at the start of each scan and shown again only while the ray hits a bearing
    /// connection linked to an engine, seat or controller.
    /// </summary>
    public GameObject PlacementMarker;

    /// <summary>
    /// Aim update with a 310-unit raycast, with the free wire end drawn 397 units out. The wire is
    /// redrawn before the raycast runs, so it uses the selection left by the previous call and
    /// catches up on the next one.
    /// </summary>
    public void ScanMidRange()
    {
        if (IsLinking)
        {
            // Unity's overloaded == also treats a destroyed transform as null, so removing the
            // anchor's object ends the link and hides the wire.
            if (AnchorTransform == null)
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                // Position 0 is the anchored end and position 1 is the moving end.
                WireLine.SetPosition(0, AnchorTransform.position);
                if (SelectedConnection != null)
                {
                    WireLine.SetPosition(1, SelectedConnection.transform.position);
                }
                else
                {
                    // Example: with the aim at (0,1,0) facing +Z and nothing selected, the free
                    // end is drawn at (0,1,397).
                    WireLine.SetPosition(1, AimTransform.position + AimTransform.forward * 397);
                }
            }
        }
        Vector3 direction = AimTransform.forward;
        // Cleared first, so the marker stays visible only if this call's hit qualifies.
        PlacementMarker.SetActive(false);
        // Only colliders on ConnectionMask within 310 units count, and hit receives the nearest of
        // them.
        if (Physics.Raycast(AimTransform.position, direction, out RaycastHit hit, 310, ConnectionMask))
        {
            // The Connection must sit on the hit collider's own GameObject. A collider without one
            // falls through to the clearing branch below.
            Connection connection = hit.collider.GetComponent<Connection>();
            if (connection)
            {
                // Hover is called only when the selection changes, so aiming steadily at one
                // connection does not repeat Hover(true) on every call.
                if (SelectedConnection == null)
                {
                    SelectedConnection = connection;
                    SelectedConnection.Hover(true);
                }
                else if (SelectedConnection != null && SelectedConnection != connection)
                {
                    // When switching targets, the previous target's highlight is turned off before
                    // the new one's is turned on.
                    SelectedConnection.Hover(false);
                    SelectedConnection = connection;
                    SelectedConnection.Hover(true);
                }
                // This test uses the connection just hit, not the older selection.
                if (connection.IsBearingAndConnectedToEngine || connection.IsBearingAndConnectedToSeat || connection.IsBearingAndConnectedToController)
                {
                    PlacementMarker.SetActive(true);
                }
            }
            else
            {
                // Hitting something that is not a connection counts as aiming at nothing: the
                // selection is dropped and its highlight removed.
                if (SelectedConnection == null) return;
                SelectedConnection.Hover(false);
                SelectedConnection = null;
            }
        }
        else
        {
            // Nothing was hit within range, so the selection is cleared in the same way.
            if (SelectedConnection == null) return;
            SelectedConnection.Hover(false);
            SelectedConnection = null;
        }
    }
    /// <summary>
    /// Starts, completes or toggles a link using the current selection, and creates new links
    /// through RaiseConnect. Starting shows the wire. A different target keeps linking with the
    /// wire shown. Clicking the anchor itself keeps linking but hides the wire. Clicking empty
    /// space keeps linking and shows the wire.
    /// </summary>
    public void CycleLinkStepFifteen()
    {
        // When no link is in progress and nothing is selected, the call does nothing at all.
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                // The selected connection becomes the fixed end that the Scan methods draw the
                // wire from.
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
        }
        else if (SelectedConnection != null)
        {
            // Only this branch, where the target differs from the anchor, can change the graph.
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                // If Graph reports no handler for the pair, nothing is linked or unlinked, but the
                // state updates below still run.
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    // Clicking toggles the link: a target already in the anchor's OtherConnections
                    // is unlinked, and a missing one is linked. Example: anchor A and target B,
                    // with B already in A.OtherConnections, leads to RaiseDisconnect(A, B).
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnect(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                // The anchor is kept, so clicking further targets links more connections from the
                // same start point.
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
            else
            {
                // The target is the anchor itself.
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else
        {
            // A link is in progress but the aim is on nothing.
            IsLinking = true;
            WireLine.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Toggles links through RaiseConnect like CycleLinkStepFifteen, but leaves a different state
    /// afterwards. Starting keeps the wire hidden. A different target keeps linking with the wire
    /// shown. Clicking the anchor again ends linking and hides the wire. Empty aim keeps linking
    /// with the wire hidden.
    /// </summary>
    public void CycleLinkStepSeventeen()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                // While hidden, the wire's positions are still updated by the Scan methods,
                // because they check IsLinking and not visibility.
                WireLine.gameObject.SetActive(false);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    // Membership is checked only in the anchor's OtherConnections, so whether the
                    // call links or unlinks depends on what the anchor side records.
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnect(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
            else
            {
                // Clicking the anchor twice cancels the link and leaves AnchorTransform set; the
                // next start overwrites it.
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
        }
        else
        {
            IsLinking = true;
            WireLine.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Same sequence as ScanMidRange, with a 1463-unit raycast and the free wire end 1780 units
    /// out. Because the free end lies beyond the ray's reach, the wire can be drawn past any point
    /// that could be selected.
    /// </summary>
    public void ScanMaxRange()
    {
        if (IsLinking)
        {
            if (AnchorTransform == null)
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                WireLine.SetPosition(0, AnchorTransform.position);
                if (SelectedConnection != null)
                {
                    WireLine.SetPosition(1, SelectedConnection.transform.position);
                }
                else
                {
                    // Example: with the aim at (0,1,0) facing +Z, the free end is drawn at
                    // (0,1,1780).
                    WireLine.SetPosition(1, AimTransform.position + AimTransform.forward * 1780);
                }
            }
        }
        Vector3 direction = AimTransform.forward;
        PlacementMarker.SetActive(false);
        // A hit farther than 1463 units is treated as no hit and clears the selection.
        if (Physics.Raycast(AimTransform.position, direction, out RaycastHit hit, 1463, ConnectionMask))
        {
            Connection connection = hit.collider.GetComponent<Connection>();
            if (connection)
            {
                if (SelectedConnection == null)
                {
                    SelectedConnection = connection;
                    SelectedConnection.Hover(true);
                }
                else if (SelectedConnection != null && SelectedConnection != connection)
                {
                    SelectedConnection.Hover(false);
                    SelectedConnection = connection;
                    SelectedConnection.Hover(true);
                }
                if (connection.IsBearingAndConnectedToEngine || connection.IsBearingAndConnectedToSeat || connection.IsBearingAndConnectedToController)
                {
                    PlacementMarker.SetActive(true);
                }
            }
            else
            {
                if (SelectedConnection == null) return;
                SelectedConnection.Hover(false);
                SelectedConnection = null;
            }
        }
        else
        {
            if (SelectedConnection == null) return;
            SelectedConnection.Hover(false);
            SelectedConnection = null;
        }
        
    }
    /// <summary>
    /// Acts only when the selection is a WheelBig flagged as a bearing linked to an engine, seat or
    /// controller. It then toggles the multiplier for that bearing's side of its parent block. With
    /// nothing selected, another type, or no such link, nothing changes.
    /// </summary>
    public void ApplyWheelBig()
    {
        if (SelectedConnection != null)
        {
            if (SelectedConnection.Type == BlockType.WheelBig)
            {
                // The Bearing is fetched from MainObject rather than from the connection. Its Side
                // chooses which side of ParentBlock is toggled.
                Bearing bearing = SelectedConnection.MainObject.GetComponent<Bearing>();
                if (SelectedConnection.IsBearingAndConnectedToEngine || SelectedConnection.IsBearingAndConnectedToSeat || SelectedConnection.IsBearingAndConnectedToController)
                {
                    bearing.ParentBlock.ToggleMultiplier(bearing.Side);
                }
            }
        }
    }
    /// <summary>
    /// Same aim update as ScanMidRange, with a 394-unit raycast and the free end 46 units out. Here
    /// the wire's indices are swapped: position 1 holds the anchor and position 0 the moving end.
    /// </summary>
    public void ScanExtendedRange()
    {
        if (IsLinking)
        {
            if (AnchorTransform == null)
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                WireLine.SetPosition(1, AnchorTransform.position);
                if (SelectedConnection != null)
                {
                    WireLine.SetPosition(0, SelectedConnection.transform.position);
                }
                else
                {
                    // Example: with the aim at (0,1,0) facing +Z and nothing selected, position 0
                    // is at (0,1,46) and position 1 is at the anchor.
                    WireLine.SetPosition(0, AimTransform.position + AimTransform.forward * 46);
                }
            }
        }
        Vector3 direction = AimTransform.forward;
        PlacementMarker.SetActive(false);
        if (Physics.Raycast(AimTransform.position, direction, out RaycastHit hit, 394, ConnectionMask))
        {
            Connection connection = hit.collider.GetComponent<Connection>();
            if (connection)
            {
                if (SelectedConnection == null)
                {
                    SelectedConnection = connection;
                    SelectedConnection.Hover(true);
                }
                else if (SelectedConnection != null && SelectedConnection != connection)
                {
                    SelectedConnection.Hover(false);
                    SelectedConnection = connection;
                    SelectedConnection.Hover(true);
                }
                if (connection.IsBearingAndConnectedToEngine || connection.IsBearingAndConnectedToSeat || connection.IsBearingAndConnectedToController)
                {
                    PlacementMarker.SetActive(true);
                }
            }
            else
            {
                if (SelectedConnection == null) return;
                SelectedConnection.Hover(false);
                SelectedConnection = null;
            }
        }
        else
        {
            if (SelectedConnection == null) return;
            SelectedConnection.Hover(false);
            SelectedConnection = null;
        }
    }
    /// <summary>
    /// Creates new links through RaiseConnectSignal; removal still goes through RaiseDisconnect.
    /// Starting hides the wire. A different target keeps linking with the wire shown. Clicking the
    /// anchor or empty aim ends linking but leaves the wire shown, frozen at its last positions
    /// because the Scan methods stop updating it once IsLinking is false.
    /// </summary>
    public void CycleLinkStepFourteen()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        // Reached only when the anchor's OtherConnections lacks the target.
                        Graph.RaiseConnectSignal(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
            else
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(true);
            }
        }
        else
        {
            IsLinking = false;
            WireLine.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// RaiseConnect variant. Starting hides the wire. A different target keeps linking with the
    /// wire shown. Clicking the anchor ends linking but leaves the wire visible where it was last
    /// drawn. Empty aim keeps linking with the wire shown.
    /// </summary>
    public void CycleLinkStepOne()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnect(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
            else
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(true);
            }
        }
        else
        {
            IsLinking = true;
            WireLine.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// RaiseConnectSignal variant. Starting shows the wire. Completing on a different target ends
    /// linking with the wire left shown, so each new link needs a fresh start click. Clicking the
    /// anchor also ends linking with the wire shown. Empty aim keeps linking with the wire shown.
    /// </summary>
    public void CycleLinkStepThirteen()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnectSignal(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                // Linking ends even when HasHandler refused the pair, so a rejected target still
                // uses up the start.
                IsLinking = false;
                WireLine.gameObject.SetActive(true);
            }
            else
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(true);
            }
        }
        else
        {
            IsLinking = true;
            WireLine.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Toggles the bearing multiplier only when the selection is a WheelThin linked to an engine,
    /// seat or controller; otherwise it does nothing.
    /// </summary>
    public void ApplyThinWheel()
    {
        if (SelectedConnection != null)
        {
            if (SelectedConnection.Type == BlockType.WheelThin)
            {
                Bearing bearing = SelectedConnection.MainObject.GetComponent<Bearing>();
                if (SelectedConnection.IsBearingAndConnectedToEngine || SelectedConnection.IsBearingAndConnectedToSeat || SelectedConnection.IsBearingAndConnectedToController)
                {
                    bearing.ParentBlock.ToggleMultiplier(bearing.Side);
                }
            }
        }
    }
    /// <summary>
    /// Has the same check and effect as ApplyGlassBlock: a GlassBlock selection linked to an
    /// engine, seat or controller toggles its bearing side on the parent block.
    /// </summary>
    public void ApplyGlassBlockCopy()
    {
        if (SelectedConnection != null)
        {
            if (SelectedConnection.Type == BlockType.GlassBlock)
            {
                Bearing bearing = SelectedConnection.MainObject.GetComponent<Bearing>();
                if (SelectedConnection.IsBearingAndConnectedToEngine || SelectedConnection.IsBearingAndConnectedToSeat || SelectedConnection.IsBearingAndConnectedToController)
                {
                    bearing.ParentBlock.ToggleMultiplier(bearing.Side);
                }
            }
        }
    }
    /// <summary>
    /// Toggles the multiplier when the selection is a Bearing linked to an engine, seat or
    /// controller. With no selection, another type, or no such link, nothing changes.
    /// </summary>
    public void ToggleBearingMultiplier()
    {
        if (SelectedConnection != null)
        {
            if (SelectedConnection.Type == BlockType.Bearing)
            {
                // The Bearing component comes from MainObject. Its ParentBlock and Side choose
                // what is toggled.
                Bearing bearing = SelectedConnection.MainObject.GetComponent<Bearing>();
                if (SelectedConnection.IsBearingAndConnectedToEngine || SelectedConnection.IsBearingAndConnectedToSeat || SelectedConnection.IsBearingAndConnectedToController)
                {
                    bearing.ParentBlock.ToggleMultiplier(bearing.Side);
                }
            }
        }
    }
    /// <summary>
    /// Has the same check and effect as ApplyStoneBlock.
    /// </summary>
    public void ApplyStoneBlockCopy()
    {
        if (SelectedConnection != null)
        {
            if (SelectedConnection.Type == BlockType.StoneBlock)
            {
                Bearing bearing = SelectedConnection.MainObject.GetComponent<Bearing>();
                if (SelectedConnection.IsBearingAndConnectedToEngine || SelectedConnection.IsBearingAndConnectedToSeat || SelectedConnection.IsBearingAndConnectedToController)
                {
                    bearing.ParentBlock.ToggleMultiplier(bearing.Side);
                }
            }
        }
    }
    /// <summary>
    /// Toggles the bearing multiplier only for a StoneBlock selection flagged as linked to an
    /// engine, seat or controller.
    /// </summary>
    public void ApplyStoneBlock()
    {
        if (SelectedConnection != null)
        {
            if (SelectedConnection.Type == BlockType.StoneBlock)
            {
                Bearing bearing = SelectedConnection.MainObject.GetComponent<Bearing>();
                if (SelectedConnection.IsBearingAndConnectedToEngine || SelectedConnection.IsBearingAndConnectedToSeat || SelectedConnection.IsBearingAndConnectedToController)
                {
                    bearing.ParentBlock.ToggleMultiplier(bearing.Side);
                }
                
            }
        }
    }
    /// <summary>
    /// RaiseConnect variant that ends linking after completing a pair. Starting hides the wire. A
    /// different target stops linking but shows the wire at its last positions. Clicking the anchor
    /// stops linking and hides the wire. Empty aim keeps linking with the wire hidden.
    /// </summary>
    public void CycleLinkStepFive()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnect(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = false;
                WireLine.gameObject.SetActive(true);
            }
            else
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
        }
        else
        {
            IsLinking = true;
            WireLine.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// RaiseConnectSignal variant. Starting hides the wire. A different target ends linking and
    /// hides the wire. Clicking the anchor ends linking but leaves the wire shown. Empty aim keeps
    /// linking and shows the wire.
    /// </summary>
    public void CycleLinkStepEleven()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnectSignal(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(true);
            }
        }
        else
        {
            IsLinking = true;
            WireLine.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// RaiseConnect variant. Starting shows the wire. A different target ends linking and hides the
    /// wire. Clicking the anchor keeps linking with the wire hidden. Empty aim keeps linking with
    /// the wire shown.
    /// </summary>
    public void CycleLinkStepTwelve()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnect(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else
        {
            IsLinking = true;
            WireLine.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// RaiseConnect variant. Starting hides the wire. A different target ends linking and hides the
    /// wire. Clicking the anchor keeps linking and shows the wire. Empty aim keeps linking with the
    /// wire hidden.
    /// </summary>
    public void CycleLinkStepSix()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnect(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
        }
        else
        {
            IsLinking = true;
            WireLine.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// RaiseConnect variant in which every branch after a started link sets IsLinking false and
    /// hides the wire. Each start therefore allows exactly one completion, cancel or empty click
    /// before the next start is needed.
    /// </summary>
    public void CycleLinkStepFour()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnect(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
        }
        else
        {
            // Clicking empty space during a link cancels it here, unlike most other variants.
            IsLinking = false;
            WireLine.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// RaiseConnect variant. Starting shows the wire. A different target keeps linking but hides
    /// the wire. Clicking the anchor ends linking with the wire shown. Empty aim keeps linking and
    /// shows the wire.
    /// </summary>
    public void CycleLinkStepSeven()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnect(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(true);
            }
        }
        else
        {
            IsLinking = true;
            WireLine.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// RaiseConnectSignal variant. Starting shows the wire. A different target ends linking with
    /// the wire left shown. Clicking the anchor keeps linking but hides the wire. Empty aim ends
    /// linking and hides the wire.
    /// </summary>
    public void CycleLinkStepSixteen()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnectSignal(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = false;
                WireLine.gameObject.SetActive(true);
            }
            else
            {
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else
        {
            IsLinking = false;
            WireLine.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// RaiseConnect variant. Starting hides the wire. A different target ends linking and hides the
    /// wire. Clicking the anchor keeps linking with the wire hidden. Empty aim keeps linking and
    /// shows the wire.
    /// </summary>
    public void CycleLinkStepTen()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnect(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else
        {
            IsLinking = true;
            WireLine.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Same aim update as ScanMidRange, with an 1101-unit raycast and the free wire end 887 units
    /// out. Example: with the aim at (0,1,0) facing +Z, the free end is drawn at (0,1,887).
    /// </summary>
    public void ScanVeryLongRange()
    {
        if (IsLinking)
        {
            if (AnchorTransform == null)
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                WireLine.SetPosition(0, AnchorTransform.position);
                if (SelectedConnection != null)
                {
                    WireLine.SetPosition(1, SelectedConnection.transform.position);
                }
                else
                {
                    WireLine.SetPosition(1, AimTransform.position + AimTransform.forward * 887);
                }
            }
        }
        Vector3 direction = AimTransform.forward;
        PlacementMarker.SetActive(false);
        // A Connection between 887 and 1101 units away can still be selected, and the wire then
        // snaps to it on the next call.
        if (Physics.Raycast(AimTransform.position, direction, out RaycastHit hit, 1101, ConnectionMask))
        {
            Connection connection = hit.collider.GetComponent<Connection>();
            if (connection)
            {
                if (SelectedConnection == null)
                {
                    SelectedConnection = connection;
                    SelectedConnection.Hover(true);
                }
                else if (SelectedConnection != null && SelectedConnection != connection)
                {
                    SelectedConnection.Hover(false);
                    SelectedConnection = connection;
                    SelectedConnection.Hover(true);
                }
                if (connection.IsBearingAndConnectedToEngine || connection.IsBearingAndConnectedToSeat || connection.IsBearingAndConnectedToController)
                {
                    PlacementMarker.SetActive(true);
                }
            }
            else
            {
                if (SelectedConnection == null) return;
                SelectedConnection.Hover(false);
                SelectedConnection = null;
            }
        }
        else
        {
            if (SelectedConnection == null) return;
            SelectedConnection.Hover(false);
            SelectedConnection = null;
        }
    }
    /// <summary>
    /// RaiseConnectSignal variant. Starting shows the wire. A different target keeps linking with
    /// the wire shown. Clicking the anchor keeps linking but hides the wire. Empty aim ends linking
    /// and leaves the wire shown and frozen.
    /// </summary>
    public void CycleLinkStepThree()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnectSignal(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
            else
            {
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else
        {
            IsLinking = false;
            WireLine.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// RaiseConnect variant that never ends a started link. Every branch after the start keeps
    /// IsLinking true, so the anchor persists across any number of completions. The wire is shown
    /// except when the anchor itself is clicked.
    /// </summary>
    public void CycleLinkStepNine()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnect(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
            else
            {
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else
        {
            IsLinking = true;
            WireLine.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Close-range aim update: an 8-unit raycast, with the free wire end 1 unit ahead. Example:
    /// with the aim at (0,1,0) facing +Z, the free end is drawn at (0,1,1).
    /// </summary>
    public void ScanShortRange()
    {
        if (IsLinking)
        {
            if (AnchorTransform == null)
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                WireLine.SetPosition(0, AnchorTransform.position);
                if (SelectedConnection != null)
                {
                    WireLine.SetPosition(1, SelectedConnection.transform.position);
                }
                else
                {
                    WireLine.SetPosition(1, AimTransform.position + AimTransform.forward * 1);
                }
            }
        }
        Vector3 direction = AimTransform.forward;
        PlacementMarker.SetActive(false);
        // Connections farther than 8 units are never selected here, and aiming at them clears the
        // selection.
        if (Physics.Raycast(AimTransform.position, direction, out RaycastHit hit, 8, ConnectionMask))
        {
            Connection connection = hit.collider.GetComponent<Connection>();
            if (connection)
            {
                if (SelectedConnection == null)
                {
                    SelectedConnection = connection;
                    SelectedConnection.Hover(true);
                }
                else if (SelectedConnection != null && SelectedConnection != connection)
                {
                    SelectedConnection.Hover(false);
                    SelectedConnection = connection;
                    SelectedConnection.Hover(true);
                }
                if (connection.IsBearingAndConnectedToEngine || connection.IsBearingAndConnectedToSeat || connection.IsBearingAndConnectedToController)
                {
                    PlacementMarker.SetActive(true);
                }
            }
            else
            {
                if (SelectedConnection == null) return;
                SelectedConnection.Hover(false);
                SelectedConnection = null;
            }
        }
        else
        {
            if (SelectedConnection == null) return;
            SelectedConnection.Hover(false);
            SelectedConnection = null;
        }
    }
    /// <summary>
    /// Toggles the bearing multiplier only for a GlassBlock selection flagged as linked to an
    /// engine, seat or controller.
    /// </summary>
    public void ApplyGlassBlock()
    {
        if (SelectedConnection != null)
        {
            if (SelectedConnection.Type == BlockType.GlassBlock)
            {
                Bearing bearing = SelectedConnection.MainObject.GetComponent<Bearing>();
                if (SelectedConnection.IsBearingAndConnectedToEngine || SelectedConnection.IsBearingAndConnectedToSeat || SelectedConnection.IsBearingAndConnectedToController)
                {
                    bearing.ParentBlock.ToggleMultiplier(bearing.Side);
                }
            }
        }
    }
    /// <summary>
    /// Same aim update as ScanMidRange, with a 295-unit raycast and the free wire end 1411 units
    /// out. The drawn free end can therefore lie well beyond anything this scan could select.
    /// </summary>
    public void ScanMediumRange()
    {
        if (IsLinking)
        {
            if (AnchorTransform == null)
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                WireLine.SetPosition(0, AnchorTransform.position);
                if (SelectedConnection != null)
                {
                    WireLine.SetPosition(1, SelectedConnection.transform.position);
                }
                else
                {
                    // Example: with the aim at (0,1,0) facing +Z, the free end is drawn at
                    // (0,1,1411).
                    WireLine.SetPosition(1, AimTransform.position + AimTransform.forward * 1411);
                }
            }
        }
        Vector3 direction = AimTransform.forward;
        PlacementMarker.SetActive(false);
        if (Physics.Raycast(AimTransform.position, direction, out RaycastHit hit, 295, ConnectionMask))
        {
            Connection connection = hit.collider.GetComponent<Connection>();
            if (connection)
            {
                if (SelectedConnection == null)
                {
                    SelectedConnection = connection;
                    SelectedConnection.Hover(true);
                }
                else if (SelectedConnection != null && SelectedConnection != connection)
                {
                    SelectedConnection.Hover(false);
                    SelectedConnection = connection;
                    SelectedConnection.Hover(true);
                }
                if (connection.IsBearingAndConnectedToEngine || connection.IsBearingAndConnectedToSeat || connection.IsBearingAndConnectedToController)
                {
                    PlacementMarker.SetActive(true);
                }
            }
            else
            {
                if (SelectedConnection == null) return;
                SelectedConnection.Hover(false);
                SelectedConnection = null;
            }
        }
        else
        {
            if (SelectedConnection == null) return;
            SelectedConnection.Hover(false);
            SelectedConnection = null;
        }
    }
    /// <summary>
    /// RaiseConnectSignal variant. Starting shows the wire. A different target keeps linking but
    /// hides the wire. Clicking the anchor ends linking with the wire left shown. Empty aim ends
    /// linking and hides the wire.
    /// </summary>
    public void CycleLinkStepTwo()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(true);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnectSignal(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                IsLinking = false;
                WireLine.gameObject.SetActive(true);
            }
        }
        else
        {
            IsLinking = false;
            WireLine.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Behaves like CycleLinkStepTen except that new links go through RaiseConnectSignal. Starting
    /// hides the wire. A different target ends linking and hides it. Clicking the anchor keeps
    /// linking with the wire hidden. Empty aim keeps linking and shows the wire.
    /// </summary>
    public void CycleLinkStepEight()
    {
        if (!IsLinking)
        {
            if (SelectedConnection != null)
            {
                AnchorTransform = SelectedConnection.transform;
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else if (SelectedConnection != null)
        {
            if (AnchorTransform != SelectedConnection.transform)
            {
                Connection block = AnchorTransform.GetComponent<Connection>();
                if (Graph.HasHandler(block, SelectedConnection))
                {
                    bool has = block.OtherConnections.Contains(SelectedConnection);
                    if (!has)
                    {
                        Graph.RaiseConnectSignal(block, SelectedConnection);
                    }
                    else
                    {
                        Graph.RaiseDisconnect(block, SelectedConnection);
                    }
                }
                IsLinking = false;
                WireLine.gameObject.SetActive(false);
            }
            else
            {
                IsLinking = true;
                WireLine.gameObject.SetActive(false);
            }
        }
        else
        {
            IsLinking = true;
            WireLine.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Toggles the bearing multiplier only when the selection is a WheelMilitary linked to an
    /// engine, seat or controller. In every other case, including no selection, nothing happens.
    /// </summary>
    public void ApplyWheelMilitary()
    {
        if (SelectedConnection != null)
        {
            if (SelectedConnection.Type == BlockType.WheelMilitary)
            {
                Bearing bearing = SelectedConnection.MainObject.GetComponent<Bearing>();
                if (SelectedConnection.IsBearingAndConnectedToEngine || SelectedConnection.IsBearingAndConnectedToSeat || SelectedConnection.IsBearingAndConnectedToController)
                {
                    bearing.ParentBlock.ToggleMultiplier(bearing.Side);
                }
            }
        }
    }
}
