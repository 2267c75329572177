/*
 * Unity component exposing two GameObject references in the Inspector; its Awake and Update bodies
 * are empty, so it runs no logic.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BuildManager : MonoBehaviour
{

    public GameObject WebGLCanvas;
    public GameObject WarningPanel;
  
    private void Awake()
    {

    }    // Update is called once per frame

    void Update()
    {

    }


}
