/*
 * Makes the last scene in SceneManager's loaded-scene list the active scene when this component
 * starts.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class SetSceneActive : MonoBehaviour
{
    void Start()
    {
        SceneManager.SetActiveScene(SceneManager.GetSceneAt(SceneManager.sceneCount - 1));
    }
}
