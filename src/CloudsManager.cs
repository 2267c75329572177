/*
 * Spawns clusters of pooled cloud objects at a random point between two spawn transforms and
 * drifts every active cloud at a constant velocity. Once the delay has passed and the pool holds
 * at least CloudSize objects, it lays that many out on a grid, moving them from InactiveClouds to
 * ActiveClouds. Clouds farther than DistanceToDelete from SpawnPoint1 go back to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudsManager : MonoBehaviour
{
    /// <summary>
    /// Size of the next cluster; it starts at 4 and is rerolled after each spawn.
    /// </summary>
    int CloudSize = 4;
    public int CloudMinSize = 3;
    public int CloudMaxSize = 8;

    public List<GameObject> ActiveClouds;
    public List<GameObject> InactiveClouds;

    public float DistanceToDelete;

    public Vector3 Velocity;
    public Transform SpawnPoint1, SpawnPoint2;
    public float CreationDelay = 10;

    float LastCreationTime = 0;

    void Start()
    {
        // Backdating by one delay lets the first cluster spawn as soon as the pool is big enough.
        LastCreationTime = Time.time - CreationDelay;
    }
    void Update()
    {
        if (InactiveClouds.Count >= CloudSize && Time.time - LastCreationTime > CreationDelay)
        {
            LastCreationTime = Time.time;

            Vector3 spawnPosition = SpawnPoint1.position + (SpawnPoint2.position - SpawnPoint1.position) * Random.Range(0f, 1f);

            Dictionary<Point, GameObject> cloudMap = new Dictionary<Point, GameObject>();

            // Counting down keeps RemoveAt(i) from shifting indices still to be visited.
            for (int i = CloudSize - 1; i >= 0; i--)
            {
                GameObject cloud = InactiveClouds[i];

                cloud.SetActive(true);
                if (cloudMap.Count == 0)
                {
                    // The first cloud anchors the grid at cell (5,5).
                    Point point = new Point(5, 5, 0);
                    cloudMap[point] = cloud;
                }
                else
                {
                    // Each later cloud takes the first free left, right, down or up neighbour of
                    // the earliest placed cell that has one.
                    foreach (Point point in cloudMap.Keys)
                    {
                        if (!cloudMap.ContainsKey(new Point(point.X - 1, point.Y, point.Z)))
                        {
                            cloudMap[new Point(point.X - 1, point.Y, point.Z)] = cloud;
                            break;
                        }
                        else if (!cloudMap.ContainsKey(new Point(point.X + 1, point.Y, point.Z)))
                        {
                            cloudMap[new Point(point.X + 1, point.Y, point.Z)] = cloud;
                            break;
                        }
                        else if (!cloudMap.ContainsKey(new Point(point.X, point.Y - 1, point.Z)))
                        {
                            cloudMap[new Point(point.X, point.Y - 1, point.Z)] = cloud;
                            break;
                        }
                        else if (!cloudMap.ContainsKey(new Point(point.X, point.Y + 1, point.Z)))
                        {
                            cloudMap[new Point(point.X, point.Y + 1, point.Z)] = cloud;
                            break;
                        }
                    }
                }

                ActiveClouds.Add(cloud);
                InactiveClouds.RemoveAt(i);
            }
            foreach (Point point in cloudMap.Keys)
            {
                // Cell (4,6) lands 10 units toward -x and 10 toward +z from the spawn point.
                cloudMap[point].transform.position = spawnPosition + new Vector3((float)(point.X - 5), 0f, (float)(point.Y - 5)) * 10f;
            }
            // The integer overload excludes the upper bound, so +1 makes CloudMaxSize reachable.
            CloudSize = Random.Range(CloudMinSize, CloudMaxSize + 1);
        }
        // Counting down lets RemoveAt(i) run inside the loop.
        for (int i = ActiveClouds.Count - 1; i >= 0; i--)
        {
            GameObject cloud = ActiveClouds[i];

            cloud.transform.position += Velocity * Time.deltaTime;
            if (Vector3.Distance(SpawnPoint1.position, cloud.transform.position) > DistanceToDelete)
            {
                cloud.SetActive(false);
                ActiveClouds.RemoveAt(i);
                InactiveClouds.Add(cloud);
            }
        }
    }
}
