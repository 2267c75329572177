/// <summary>
/// An effect that the simulation applies before stepping the tick it was added for.
/// </summary>
public interface IStunnable
{
    void StunApplyStoredVelocity1();
}
