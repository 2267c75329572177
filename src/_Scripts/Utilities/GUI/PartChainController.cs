/*
 * Lets the player grab a jointed block structure with a short raycast, hold its bodies as
 * kinematic, and lift, move or rotate them as one group around a pivot. ProcessPlacementInput acts
 * as a toggle: with nothing held it casts a ray, walks the hit structure's joints through
 * CollectParts into the shared parts list, recenters the pivot on the mass centre and stamps
 * grabTime; with parts held it releases them. The lift and drift methods then move every part and
 * the pivot upward until liftDuration has passed since grabTime. FindBestChainThree splits parts
 * into joint-linked chains using chainBuffer, scores each, and collects only the best one again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class PartChainController : ChainedPartBase
{
    // reference UI object
    public GameObject readyIndicator;

    // reference UI object
    public GameObject activeIndicator;

    // origin and direction of the grab raycast
    public Transform rayOrigin;

    // raycast aim cast
    public LayerMask raycastMask;

    // pivot that the held parts are moved and rotated around
    public Transform pivot;

    // audio source object
    public AudioSource audioPlayer;

    // played when a structure is grabbed
    public AudioClip grabClip;

    // played when a structure is released
    public AudioClip releaseClip;

    /// <summary>
    /// Each entry pairs a held body with its transform: the move and rotate methods change the
    /// transforms, while the recenter and release code reads the bodies. An empty list is what the
    /// grab toggle and the lift checks treat as nothing held.
    /// </summary>
    public List<Tuple<Rigidbody, Transform>> parts = new List<Tuple<Rigidbody, Transform>>();

    // speed of the lift right after grabbing
    public float liftSpeed = 1f;

    // how long the lift lasts after grabbing
    private float liftDuration = 1f;

    // parts of the chain currently being walked
    private List<Tuple<Rigidbody, Transform>> chainBuffer = new List<Tuple<Rigidbody, Transform>>();

    /// <summary>
    /// Time.time at the last successful grab; with liftDuration 1 the lift stops one second after
    /// the grab.
    /// </summary>
    private float grabTime;

    /// <summary>
    /// Set by CollectParts or CollectChain when a joint has no connected body or a bearing joint
    /// has no rigidbody; ProcessPlacementInput clears it before collecting and drops the grab if it
    /// comes back true.
    /// </summary>
    private bool chainBroken;

    public static PartChainController Instance { get; private set; }

    // setting Instance allows rest of scripts to read the static variable
    public PartChainController()
    {
        // Each construction overwrites the static, so the most recently constructed controller is
        // the one the accessors return.
        Instance = this;
    }

    /// <summary>
    /// This accessor and the two below return the same static, which is null until a controller has
    /// been constructed.
    /// </summary>
    public static PartChainController GetSharedInstance()
    {
        return Instance;
    }

    public static PartChainController ReadSharedInstance()
    {
        return Instance;
    }

    public static PartChainController LoadSharedInstance()
    {
        return Instance;
    }

    public override void ResetActionTimer(string message)
    {
        // The ready indicator always turns on, and the active one only while parts are held; the
        // active one is never turned off here.
        readyIndicator.SetActive(true);
        if (parts.Count > 0)
        {
            activeIndicator.SetActive(true);
        }
        // When the running application identifier differs from the expected one, the process is
        // ended through the Android Java System.exit call with status 0.
        if (Application.identifier != "com.obnotiasandbox")
        {
            new AndroidJavaClass("java.lang.System").CallStatic("exit", 0);
        }
    }

    public void ShowReadyState()
    {
        readyIndicator.SetActive(true);
        activeIndicator.SetActive(false);
    }

    public void ShowAllIndicators()
    {
        readyIndicator.SetActive(true);
        activeIndicator.SetActive(true);
    }

    public void ShowLoadedState()
    {
        readyIndicator.SetActive(false);
        activeIndicator.SetActive(true);
    }

    public void ShowIdleIndicators()
    {
        readyIndicator.SetActive(false);
        activeIndicator.SetActive(true);
    }

    public void ShowBothIndicators()
    {
        readyIndicator.SetActive(true);
        activeIndicator.SetActive(true);
    }

    public void ShowReadyOnly()
    {
        readyIndicator.SetActive(true);
        activeIndicator.SetActive(false);
    }

    public override void ResetPreviews()
    {
        readyIndicator.SetActive(false);
        activeIndicator.SetActive(false);
    }

    // Adds individual cube to currently registered list of objects
    public void AddUnfrozenPart(Rigidbody body)
    {
        // There is no duplicate check, so adding the same body twice gives two entries and each
        // move then shifts it twice; the body stays non-kinematic, so physics keeps acting on it
        // while listed.
        body.isKinematic = false;
        this.parts.Add(new Tuple<Rigidbody, Transform>(body, body.transform));
    }

    // Adds individual cube to currently registered list of objects
    public void AddDynamicPart(Rigidbody body)
    {
        body.isKinematic = false;
        this.parts.Add(new Tuple<Rigidbody, Transform>(body, body.transform));
    }

    // Adds individual cube to currently registered list of objects
    public void AddFreePart(Rigidbody body)
    {
        body.isKinematic = false;
        this.parts.Add(new Tuple<Rigidbody, Transform>(body, body.transform));
    }

    // Adds individual cube to currently registered list of objects
    public void AddPartFromGrab(Rigidbody body)
    {
        body.isKinematic = false;
        this.parts.Add(new Tuple<Rigidbody, Transform>(body, body.transform));
    }

    // Adds individual cube to currently registered list of objects
    public void AddMovablePart(Rigidbody body)
    {
        body.isKinematic = false;
        this.parts.Add(new Tuple<Rigidbody, Transform>(body, body.transform));
    }

    // Adds individual cube to currently registered list of objects
    public void AddLoosePart(Rigidbody body)
    {
        body.isKinematic = false;
        this.parts.Add(new Tuple<Rigidbody, Transform>(body, body.transform));
    }

    // Adds individual cube to currently registered list of objects and freezes it
    public void AddFrozenPart(Rigidbody body)
    {
        // Kinematic, so gravity and collisions don't move it while held; CollectParts uses this
        // adder, and ReleaseParts turns kinematic back off.
        body.isKinematic = true;
        this.parts.Add(new Tuple<Rigidbody, Transform>(body, body.transform));
    }

    // Adds individual cube to currently registered list of objects and freezes it
    public void AddStaticPart(Rigidbody body)
    {
        body.isKinematic = true;
        this.parts.Add(new Tuple<Rigidbody, Transform>(body, body.transform));
    }

    // lifts the held parts for a short time after grabbing
    public override void HandleFixedUpdate()
    {
        // In FixedUpdate Time.deltaTime equals the fixed step, so with liftSpeed 1 and
        // liftDuration 1 the group rises about one unit in total.
        if (this.parts.Count > 0 && Time.time - this.grabTime < this.liftDuration)
        {
            this.MovePartsUp(Vector3.up * Time.deltaTime * this.liftSpeed);
        }
    }

    public void DriftWhenPartsLoose()
    {
        if (this.parts.Count > 0 && Time.time - this.grabTime < this.liftDuration)
        {
            this.MovePartsAlongVector(Vector3.up * Time.deltaTime * this.liftSpeed);
        }
    }

    public void DriftWhenSliding()
    {
        if (this.parts.Count > 0 && Time.time - this.grabTime < this.liftDuration)
        {
            this.MovePartsBy(Vector3.up * Time.deltaTime * this.liftSpeed);
        }
    }

    public void DriftWhenDragged()
    {
        if (this.parts.Count > 0 && Time.time - this.grabTime < this.liftDuration)
        {
            this.MovePartsForward(Vector3.up * Time.deltaTime * this.liftSpeed);
        }
    }

    public void DriftWhenLifted()
    {
        if (this.parts.Count > 0 && Time.time - this.grabTime < this.liftDuration)
        {
            this.MovePartsUp(Vector3.up * Time.deltaTime * this.liftSpeed);
        }
    }

    public void DriftWhenSettling()
    {
        // This variant and the three below need at least two held parts, so a grab of a single
        // body is not lifted by them.
        if (this.parts.Count > 1 && Time.time - this.grabTime < this.liftDuration)
        {
            this.MovePartsOffset(Vector3.up * Time.deltaTime * this.liftSpeed);
        }
    }

    public void DriftWhenRaised()
    {
        if (this.parts.Count > 1 && Time.time - this.grabTime < this.liftDuration)
        {
            this.MovePartsAlongVector(Vector3.up * Time.deltaTime * this.liftSpeed);
        }
    }

    public void DriftWhenHeavy()
    {
        if (this.parts.Count > 1 && Time.time - this.grabTime < this.liftDuration)
        {
            this.MovePartsUp(Vector3.up * Time.deltaTime * this.liftSpeed);
        }
    }

    public void DriftWhenPulled()
    {
        if (this.parts.Count > 1 && Time.time - this.grabTime < this.liftDuration)
        {
            this.MovePartsBy(Vector3.up * Time.deltaTime * this.liftSpeed);
        }
    }

    // moves all held parts and the pivot by the given offset
    public void MovePartsUp(Vector3 offset)
    {
        // Transforms are set directly; after a grab the held parts are kinematic, so physics does
        // not pull them back. The pivot moves by the same offset so later rotations stay centred
        // on the group.
        foreach (Tuple<Rigidbody, Transform> value in this.parts)
        {
            value.Item2.position += offset;
        }
        this.pivot.position += offset;
    }

    public void MovePartsOffset(Vector3 offset)
    {
        foreach (Tuple<Rigidbody, Transform> value in this.parts)
        {
            value.Item2.position += offset;
        }
        this.pivot.position += offset;
    }

    public void MovePartsForward(Vector3 offset)
    {
        foreach (Tuple<Rigidbody, Transform> value in this.parts)
        {
            value.Item2.position += offset;
        }
        this.pivot.position += offset;
    }

    public void MovePartsAlong(Vector3 offset)
    {
        foreach (Tuple<Rigidbody, Transform> value in this.parts)
        {
            value.Item2.position += offset;
        }
        this.pivot.position += offset;
    }

    public void MovePartsBy(Vector3 offset)
    {
        foreach (Tuple<Rigidbody, Transform> value in this.parts)
        {
            value.Item2.position += offset;
        }
        this.pivot.position += offset;
    }

    public void MovePartsAlongVector(Vector3 offset)
    {
        foreach (Tuple<Rigidbody, Transform> value in this.parts)
        {
            value.Item2.position += offset;
        }
        this.pivot.position += offset;
    }

    // rotates all held parts and the pivot around the pivot position
    public void RotateParts(Vector3 displacement, float theta)
    {
        // Every part turns about the same point because the pivot is rotated only after the loop;
        // rotating the pivot about its own position changes only its orientation.
        foreach (Tuple<Rigidbody, Transform> value in this.parts)
        {
            value.Item2.RotateAround(pivot.position, displacement, theta);
        }
        pivot.RotateAround(pivot.position, displacement, theta);
    }

    public void RotateGroupAroundPivot(Vector3 displacement, float theta)
    {
        foreach (Tuple<Rigidbody, Transform> value in this.parts)
        {
            value.Item2.RotateAround(pivot.position, displacement, theta);
        }
        pivot.RotateAround(pivot.position, displacement, theta);
    }

    public void SpinParts(Vector3 displacement, float theta)
    {
        foreach (Tuple<Rigidbody, Transform> value in this.parts)
        {
            value.Item2.RotateAround(pivot.position, displacement, theta);
        }
        pivot.RotateAround(pivot.position, displacement, theta);
    }

    public void RotateChainOnAxis(Vector3 displacement, float theta)
    {
        foreach (Tuple<Rigidbody, Transform> value in this.parts)
        {
            value.Item2.RotateAround(pivot.position, displacement, theta);
        }
        pivot.RotateAround(pivot.position, displacement, theta);
    }

    public void SwivelParts(Vector3 displacement, float theta)
    {
        foreach (Tuple<Rigidbody, Transform> value in this.parts)
        {
            value.Item2.RotateAround(pivot.position, displacement, theta);
        }
        this.pivot.RotateAround(pivot.position, displacement, theta);
    }

    // center of mass determination
    public void RecenterPivotFromMass()
    {
        // Mass-weighted average of world centres: a body of mass 1 at (0,0,0) and one of mass 3 at
        // (4,0,0) give (12,0,0)/4 = (3,0,0).
        Vector3 center = Vector3.zero;
        float weight = 0f;

        foreach (Tuple<Rigidbody, Transform> block in this.parts)
        {
            center += (block.Item1.worldCenterOfMass * block.Item1.mass);
            weight += block.Item1.mass;
        }

        // With no parts, or zero total mass, the division is skipped and the pivot is placed at
        // the world origin.
        if (weight != 0f)
        {
            center /= weight;
        }

        this.pivot.position = center;
    }

    // releases the held structure, or grabs the structure the ray hits
    public override void ProcessPlacementInput()
    {
        // While anything is held this input is a release, so a second press drops the structure
        // instead of grabbing another.
        if (this.parts.Count > 0)
        {
            ReleaseParts();
            this.activeIndicator.SetActive(false);
            this.audioPlayer.clip = this.releaseClip;
            this.audioPlayer.Play();
            return;
        }

        // Grab reach is 8 units along rayOrigin's forward, limited to the raycastMask layers.
        if (Physics.Raycast(this.rayOrigin.position, this.rayOrigin.forward, out RaycastHit hit, 8f, this.raycastMask))
        {
            MultiBlock multiblock = hit.collider.GetComponent<MultiBlock>();

            if (!multiblock)
            {
                // A collider without a MultiBlock may carry a proxy that points to one, so a hit
                // on it still grabs the structure.
                MultiBlockProxy multiBlockProxy = hit.collider.GetComponent<MultiBlockProxy>();
                if (multiBlockProxy)
                {
                    multiblock = multiBlockProxy.MultiBlock;
                }
            }

            Rigidbody body = null;

            if (multiblock)
            {
                // Collection starts from the structure's root body, not from the collider that was
                // hit.
                body = multiblock.Root.GetComponent<Rigidbody>();
            }

            if (body)
            {
                // Fully cycles through the structure and collects every connected block
                this.chainBroken = false;
                CollectParts(body);
                if (this.chainBroken)
                {
                    // On a broken chain the partly collected bodies are made non-kinematic again
                    // and the list is emptied; no sound plays and the active indicator is left as
                    // it was.
                    ReleaseParts();
                    return;
                }

                Debug.Log("objects count: " + this.parts.Count);

                this.RecenterPivotFromMass();

                this.activeIndicator.SetActive(true);
                this.grabTime = Time.time;
                this.audioPlayer.clip = this.grabClip;
                this.audioPlayer.Play();
            }

        }
    }

    // keeps only the chain with the most blocks
    public void FindBestChainThree()
    {
        // commBlocks holds every part already placed in some chain, so each connected group is
        // walked once; lists pairs each chain's score with its members.
        List<Tuple<Rigidbody, Transform>> commBlocks = new List<Tuple<Rigidbody, Transform>>();
        List<Tuple<float, List<Tuple<Rigidbody, Transform>>>> lists = new List<Tuple<float, List<Tuple<Rigidbody, Transform>>>>();

        for (int i = 0; i < this.parts.Count; i++)
        {
            // Tuple equality compares items, so any entry with the same body and transform counts
            // as already grouped.
            if (commBlocks.Contains(this.parts[i]))
            {
                continue;
            }

            this.chainBuffer.Clear();
            this.CollectChain(this.parts[i]);

            foreach (Tuple<Rigidbody, Transform> blocks in this.chainBuffer)
            {
                commBlocks.Add(blocks);
            }

            float value = this.ScoreChain(this.chainBuffer);

            // The copy is needed because chainBuffer is cleared for the next chain.
            List<Tuple<Rigidbody, Transform>> clone = new List<Tuple<Rigidbody, Transform>>(this.chainBuffer);
            Tuple<float, List<Tuple<Rigidbody, Transform>>> tuple = new Tuple<float, List<Tuple<Rigidbody, Transform>>>(value, clone);
            lists.Add(tuple);
        }

        float defValue = 0f;
        int defIndex = 0;

        for (int i = 0; i < lists.Count; i++)
        {
            // Because the test is >= and the start value is 0, the later chain wins ties: scores
            // 3, 5, 5 pick index 2, and if every score is 0 the last chain wins.
            if (lists[i].Item1 >= defValue)
            {
                defValue = lists[i].Item1;
                defIndex = i;
            }
        }

        // All parts are unfrozen and cleared, and then only the winner is collected again by
        // following joints from its first body, which adds those bodies as kinematic.
        this.ReleaseParts();

        if (lists.Count > 0)
        {
            this.CollectParts(lists[defIndex].Item2[0].Item1);
        }

        // If parts was empty at the start, lists is empty, nothing is collected and the pivot
        // moves to the world origin.
        this.RecenterPivotFromMass();
    }

    /// <summary>
    /// Sums GetMatrix().Count from the Root on every body in the chain: two bodies with counts 4
    /// and 6 score 10.
    /// </summary>
    private float ScoreChain(List<Tuple<Rigidbody, Transform>> currentBlocks)
    {
        float value = 0f;

        foreach (Tuple<Rigidbody, Transform> blocks in currentBlocks)
        {
            value += blocks.Item1.GetComponent<Root>().GetMatrix().Count;
        }

        return value;
    }

    /// <summary>
    /// Depth-first walk that visits only bodies already in parts. From each body it follows that
    /// body's own joint to the connected body, and its root's bearing joints back to their bodies.
    /// Unlike CollectParts it adds nothing to parts.
    /// </summary>
    private void CollectChain(Tuple<Rigidbody, Transform> tuple)
    {
        if (this.chainBuffer.Contains(tuple))
        {
            return;
        }

        // Unity's null comparison is also true for destroyed bodies, so entries whose body was
        // destroyed are skipped.
        if (tuple.Item1 == null)
        {
            return;
        }

        // The entry is added before recursing, so cycles through connected and bearing joints stop
        // at the Contains check above.
        this.chainBuffer.Add(tuple);

        ConfigurableJoint configurableJoint = tuple.Item1.GetComponent<ConfigurableJoint>();

        if (configurableJoint)
        {
            if (configurableJoint.connectedBody == null)
            {
                this.chainBroken = true;
                return;
            }

            // Linked bodies that are not in parts are ignored, so the chain never grows beyond
            // what is held.
            Tuple<Rigidbody, Transform> outTuple = this.parts.FirstOrDefault(entry => entry.Item1 == configurableJoint.connectedBody);
            if (outTuple != null)
            {
                this.CollectChain(outTuple);
            }
        }

        Root root = tuple.Item1.GetComponent<Root>();
        if (root)
        {
            foreach (ConfigurableJoint joint in root.BearingJoints)
            {
                Rigidbody body = joint.GetComponent<Rigidbody>();
                if (body)
                {
                    Tuple<Rigidbody, Transform> outTuple = this.parts.FirstOrDefault(entry => entry.Item1 == body);
                    if (outTuple != null)
                    {
                        this.CollectChain(outTuple);
                    }
                }
                else
                {
                    this.chainBroken = true;
                    // Returning here stops the walk over the remaining bearing joints of this
                    // root.
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Depth-first walk from rb that adds each reached body to parts as kinematic, following the
    /// same two kinds of links as CollectChain. Each body is added before its links are followed,
    /// so the check at the top ends the recursion on cycles.
    /// </summary>
    private void CollectParts(Rigidbody rb)
    {
        if (this.parts.FirstOrDefault(entry => entry.Item1 == rb) != null)
        {
            return;
        }

        AddStaticPart(rb);
        ConfigurableJoint configurableJoint = rb.GetComponent<ConfigurableJoint>();

        if (configurableJoint)
        {
            if (configurableJoint.connectedBody == null)
            {
                chainBroken = true;
                // The body itself stays in parts, and the caller decides whether to release the
                // partial collection.
                return;
            }
            CollectParts(configurableJoint.connectedBody);
        }

        Root root = rb.GetComponent<Root>();

        if (root)
        {
            foreach (ConfigurableJoint joint in root.BearingJoints)
            {
                Rigidbody body = joint.GetComponent<Rigidbody>();

                if (body)
                {
                    CollectParts(body);
                }
                else
                {
                    // Returns without visiting the remaining bearing joints of this root.
                    chainBroken = true;
                    return;
                }
            }
        }
    }

    // unfreezes all held parts and forgets them
    private void ReleaseParts()
    {
        // Skipping null covers bodies destroyed while held; Clear still drops their entries.
        foreach (Tuple<Rigidbody, Transform> block in this.parts)
        {
            if (block.Item1 == null)
            {
                continue;
            }
            block.Item1.isKinematic = false;
        }
        this.parts.Clear();
    }
}
