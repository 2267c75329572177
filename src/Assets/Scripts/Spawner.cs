/*
 * Creates copies of one assigned prefab at one assigned spawn point. OnClicked and all
 * thirty-three numbered methods make the same Instantiate call, so they differ only in name. Each
 * call adds a new unparented clone at SpawnPoint's world position with no rotation, and nothing
 * here keeps or destroys the clones.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
	/// <summary>
	/// Must be assigned before any spawn method runs, because Instantiate throws an
	/// ArgumentException when given null.
	/// </summary>
	public GameObject Prefab;
	/// <summary>
	/// Only its position is read, and it is read at call time, so moving it between calls moves
	/// later spawns; its rotation is ignored.
	/// </summary>
	public Transform SpawnPoint;

	/// <summary>
	/// Public, void and parameterless, so it can be chosen in the Inspector as a UnityEvent target
	/// such as a Button's OnClick. Quaternion.identity places the clone aligned with the world
	/// axes, not with SpawnPoint.
	/// </summary>
	public void OnClicked()
	{
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
	}

    /// <summary>
    /// Same call as OnClicked; repeated calls stack clones at one spot while SpawnPoint stays put.
    /// </summary>
    public void SpawnPrefabOne()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabTwo()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabThree()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabFour()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabFive()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabSix()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabSeven()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabEight()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabNine()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabTen()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabEleven()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabTwelve()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabThirteen()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabFourteen()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabFifteen()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabSixteen()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabSeventeen()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabEighteen()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabNineteen()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabTwenty()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabTwentyOne()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabTwentyTwo()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabTwentyThree()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabTwentyFour()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabTwentyFive()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabTwentySix()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabTwentySeven()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabTwentyEight()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabTwentyNine()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabThirty()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabThirtyOne()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabThirtyTwo()
    {
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }

    public void SpawnPrefabThirtyThree()
    {
        // Like every method above, it discards the object Instantiate returns, so the new instance
        // can be found only through the scene.
        Instantiate(Prefab, SpawnPoint.position, Quaternion.identity);
    }
}
