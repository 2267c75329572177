/*
 * Puts a character into or out of a stunned state and cuts its motion down to the part along
 * gravity. Every method takes the same three steps: set IsStunned, replace the motor's base
 * velocity with its projection onto Character.Gravity, then set StunTimeRemaining back to
 * StunDuration. The methods differ in three ways: the flag value, whether the source velocity is
 * the stored BaseVelocity or what GetVelocity() returns, and whether the result goes through
 * SetBaseVelocity or a direct property write. Build the struct with a character first, because
 * every method reads Character.
 */
using UnityEngine;
using KinematicCharacterController.Walkthrough.NetworkingExample;

/// <summary>
/// Because this is a struct, each copy made by assignment holds its own Character field, so
/// pointing one copy at another character leaves the other copies unchanged.
/// </summary>
public struct StunEffect : IStunnable
{
    /// <summary>
    /// This is the only state the struct keeps, and every method goes through it. The constructor
    /// sets it, but code outside can also reassign it because it is public.
    /// </summary>
    public MyCharacterController Character;

    public void StunApplyStoredVelocity1()
    {
        Character.IsStunned = true;
        // Vector3.Project keeps only the part along gravity. For example, base velocity (3, -2, 4)
        // with gravity (0, -9.81, 0) becomes (0, -2, 0), so sideways motion stops while falling
        // goes on.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity));
        // A second stun restarts the timer rather than adding to it. With StunDuration 2 and 0.5
        // left, the remaining time becomes 2 again.
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyStoredVelocity1()
    {
        Character.IsStunned = false;
        // Release also reduces the velocity to its part along gravity, so the character leaves the
        // stun with no sideways momentum.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity));
        // The timer is refilled on release too, so after any method in this struct
        // StunTimeRemaining equals StunDuration.
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseAssignStoredVelocity1()
    {
        Character.IsStunned = false;
        // This writes the BaseVelocity property directly instead of calling SetBaseVelocity. The
        // projection reads the same property before the assignment overwrites it.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyComputedVelocity1()
    {
        Character.IsStunned = false;
        // The source here is GetVelocity() rather than the stored BaseVelocity, so the value that
        // method returns decides which vertical speed remains.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunAssignComputedVelocity1()
    {
        Character.IsStunned = true;
        // The flag is already true when GetVelocity() runs, because it was set on the line above.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunApplyStoredVelocity2()
    {
        Character.IsStunned = true;
        // Only the direction of Gravity matters to the projection. Gravity (0, -9.81, 0) and (0,
        // -1, 0) give the same result for any velocity.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunApplyComputedVelocity1()
    {
        Character.IsStunned = true;
        // A velocity at right angles to gravity, such as (5, 0, 0) under (0, -9.81, 0), projects
        // to zero, and the character stops.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyComputedVelocity2()
    {
        Character.IsStunned = false;
        // If Gravity is the zero vector, Vector3.Project returns Vector3.zero, so releasing leaves
        // the character at rest.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseAssignComputedVelocity1()
    {
        Character.IsStunned = false;
        // Any direct assignment to BaseVelocity replaces the value outright; nothing from the old
        // value survives except its part along gravity.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseAssignComputedVelocity2()
    {
        Character.IsStunned = false;
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunAssignStoredVelocity1()
    {
        Character.IsStunned = true;
        // With tilted gravity (-10, 0, 0), a velocity of (3, -2, 4) keeps only (3, 0, 0), so the
        // part that remains need not be vertical.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseAssignComputedVelocity3()
    {
        Character.IsStunned = false;
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunAssignComputedVelocity2()
    {
        Character.IsStunned = true;
        // Reading GetVelocity() and writing BaseVelocity in one statement means the new base
        // velocity is based on the motor's state from before the call.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunAssignComputedVelocity3()
    {
        Character.IsStunned = true;
        // A character moving upward at (0, 4, 0) under downward gravity keeps (0, 4, 0), because
        // the projection keeps the sign of the part along gravity.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseAssignComputedVelocity4()
    {
        Character.IsStunned = false;
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunAssignComputedVelocity4()
    {
        Character.IsStunned = true;
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunApplyComputedVelocity2()
    {
        Character.IsStunned = true;
        // When SetBaseVelocity receives the projected GetVelocity(), the character's jump or fall
        // speed carries on through the stun.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseAssignStoredVelocity2()
    {
        Character.IsStunned = false;
        // Calling this on a character that is not stunned still flattens its velocity and refills
        // the timer; nothing here checks IsStunned first.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunAssignStoredVelocity2()
    {
        Character.IsStunned = true;
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunAssignStoredVelocity3()
    {
        Character.IsStunned = true;
        // Stunning again while already stunned projects a velocity that has already been
        // projected, which changes nothing, and only the timer restarts.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseAssignStoredVelocity3()
    {
        Character.IsStunned = false;
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunAssignStoredVelocity4()
    {
        Character.IsStunned = true;
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyComputedVelocity3()
    {
        Character.IsStunned = false;
        // With gravity (0, -9.81, 0), a GetVelocity() result of (1, -7, 2) becomes (0, -7, 0)
        // before SetBaseVelocity is called.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseAssignComputedVelocity5()
    {
        Character.IsStunned = false;
        // Whatever GetVelocity() returns, only its part along Character.Gravity is written back
        // into BaseVelocity.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyComputedVelocity4()
    {
        Character.IsStunned = false;
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunAssignStoredVelocity5()
    {
        Character.IsStunned = true;
        // Projecting the stored value onto itself is idempotent, so several calls in a row leave
        // the same vertical velocity as one call.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    /// <summary>
    /// Every method reads Character, so the struct needs a constructed character before any method
    /// is called.
    /// </summary>
    public StunEffect(MyCharacterController character)
    {
        // Storing the argument is all the constructor does; it does not change IsStunned, the
        // velocity or the timer.
        Character = character;
    }

    public void StunApplyComputedVelocity3()
    {
        Character.IsStunned = true;
        // The stun flag, the velocity and the timer all change in one call, so code that reads
        // them afterwards sees a consistent stunned state.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyComputedVelocity5()
    {
        Character.IsStunned = false;
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyStoredVelocity2()
    {
        Character.IsStunned = false;
        // Release through SetBaseVelocity with the stored value, for example (0, -3, 6) under (0,
        // -9.81, 0), leaves (0, -3, 0).
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunApplyStoredVelocity3()
    {
        Character.IsStunned = true;
        // Stunning a character at rest projects the zero vector, so it stays at rest and only the
        // flag and the timer change.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyComputedVelocity6()
    {
        Character.IsStunned = false;
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyComputedVelocity7()
    {
        Character.IsStunned = false;
        // A zero StunDuration makes StunTimeRemaining zero here, and a negative StunDuration is
        // copied as it stands.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyComputedVelocity8()
    {
        Character.IsStunned = false;
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunApplyComputedVelocity4()
    {
        Character.IsStunned = true;
        // The flag is written before GetVelocity() is read, so that read sees IsStunned as true.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseAssignStoredVelocity4()
    {
        Character.IsStunned = false;
        // On release, the stored velocity is still cut to its gravity part rather than put back to
        // what it was before the stun.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseAssignComputedVelocity6()
    {
        Character.IsStunned = false;
        // Releasing and then stunning again makes the velocity the same as one stun would, because
        // the projection was already done.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyComputedVelocity9()
    {
        Character.IsStunned = false;
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyStoredVelocity3()
    {
        Character.IsStunned = false;
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyComputedVelocity10()
    {
        Character.IsStunned = false;
        // Because the source is GetVelocity(), whatever that call returns can differ from
        // BaseVelocity, and only the part along gravity is kept.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyComputedVelocity11()
    {
        Character.IsStunned = false;
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunApplyComputedVelocity5()
    {
        Character.IsStunned = true;
        // For downward gravity, horizontal input speed is dropped at the moment of the stun: (4,
        // 0, -4) becomes (0, 0, 0).
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseAssignStoredVelocity5()
    {
        Character.IsStunned = false;
        // The flag is cleared and the velocity flattened in one call, so no step is left partly
        // done between them.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseAssignComputedVelocity7()
    {
        Character.IsStunned = false;
        // Directly assigning the projected GetVelocity() replaces whatever BaseVelocity held
        // before this call.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyStoredVelocity4()
    {
        Character.IsStunned = false;
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyStoredVelocity5()
    {
        Character.IsStunned = false;
        // Releasing with stored velocity (2, 5, 0) under (0, -9.81, 0) keeps the upward (0, 5, 0).
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunAssignComputedVelocity5()
    {
        Character.IsStunned = true;
        // Under gravity (0, 0, -1), only the z part of GetVelocity() remains after this
        // assignment.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunApplyComputedVelocity6()
    {
        Character.IsStunned = true;
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseApplyStoredVelocity6()
    {
        Character.IsStunned = false;
        // The stored base velocity is both read and replaced through SetBaseVelocity, so only its
        // gravity part survives the release.
        Character.Motor.SetBaseVelocity(Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity));
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void StunAssignStoredVelocity6()
    {
        Character.IsStunned = true;
        // A repeated direct write of the stored projection leaves BaseVelocity the same and
        // restarts only the timer.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.BaseVelocity, Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }

    public void ReleaseAssignComputedVelocity8()
    {
        Character.IsStunned = false;
        // After this release, IsStunned is false, the velocity lies along gravity and
        // StunTimeRemaining equals StunDuration.
        Character.Motor.BaseVelocity = Vector3.Project(Character.Motor.GetVelocity(), Character.Gravity);
        Character.StunTimeRemaining = Character.StunDuration;
    }
}
