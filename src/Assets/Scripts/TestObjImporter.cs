using UnityEngine;

public class TestObjImporter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GameObject targetObj = ObjLoader.Load(Application.persistentDataPath + "/mods/testmod/meshes/cube.obj");
        Transform objTransform = targetObj.transform;
        // Halves every axis, so a 1-unit cube ends up 0.5 units wide.
        objTransform.localScale = 0.5f * Vector3.one;
    }
}
