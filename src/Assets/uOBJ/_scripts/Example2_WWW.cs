/*
 * Shows a text field and button that start an asynchronous OBJ import from the entered location,
 * report its progress, and then frame the main camera on the result. Clicking Import starts a
 * coroutine that destroys the previous import's objects, polls the load each frame and lets Escape
 * cancel it. The mImportingFile flag, shared by OnGUI and the coroutine, stops a second import
 * from starting while one runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Example2_WWW : MonoBehaviour {
    public string objFileName = "http://models.example/objtest/Spot.obj";
    public Material standardMaterial;

    string mStatusMessage = string.Empty;
    private ObjReader.ObjData mObjFileData;
    private bool mImportingFile = false;

    private void OnGUI() {
        GUILayout.BeginArea(new Rect(10, 10, 400, 400));
        objFileName = GUILayout.TextField(objFileName, GUILayout.Width(400));
        GUILayout.Label("Also try pig.obj, car.obj, and cube.obj");
        if (GUILayout.Button("Import") && !mImportingFile) {
            StartCoroutine(ImportFromURL());
        }
        GUILayout.Label(mStatusMessage);
        GUILayout.EndArea();
    }

    private IEnumerator ImportFromURL() {
        mImportingFile = true;

        // Destroy any previously imported object
        if (mObjFileData != null && mObjFileData.gameObjects != null) {
            for (int i = 0; i < mObjFileData.gameObjects.Length; i++) {
                Destroy(mObjFileData.gameObjects[i]);
            }
        }

        mObjFileData = ObjReader.use.ConvertFileAsync(objFileName, true, standardMaterial);

        // Polled once per frame; a progress of 0.42 shows as "Loading... 42%".
        while (!mObjFileData.isDone) {
            mStatusMessage = "Loading... " + (mObjFileData.progress * 100).ToString("f0") + "%";
            // Cancelling resets the flag so Import can be pressed again.
            if (Input.GetKeyDown(KeyCode.Escape)) {
                mObjFileData.Cancel();
                mStatusMessage = "Cancelled download";
                mImportingFile = false;
                yield break;
            }
            yield return null;
        }
        mImportingFile = false;
        if (mObjFileData == null || mObjFileData.gameObjects == null) {
            mStatusMessage = "Error loading file";
            yield return null;
        }
        else {
            mStatusMessage = "Import completed";
            FocusCameraOnObject();
        }
        yield break;
    }

    private void FocusCameraOnObject()
    {
        Camera camera = Camera.main;
        // The box starts with zero size at the first object and grows to hold every renderer's
        // bounds, so each imported object needs a Renderer.
        var bounds = new Bounds(mObjFileData.gameObjects[0].transform.position, Vector3.zero);
        for (int idx = 0; idx < mObjFileData.gameObjects.Length; ++idx) {
            bounds.Encapsulate(mObjFileData.gameObjects[idx].GetComponent<Renderer>().bounds);
        }
        Vector3 objSize = bounds.size;
        float distanceSingleObject = objSize.magnitude / 2f;

        // Turns the vertical field of view into the horizontal one: 60° at aspect 16/9 gives about
        // 91.5°, so the smaller 60° is used next.
        float fov = 2.0f * Mathf.Atan(Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2.0f) * camera.aspect) * Mathf.Rad2Deg;
        float objFov = Mathf.Min(camera.fieldOfView, fov);
        // Backs off far enough that a sphere of radius half the box diagonal fits inside the
        // narrower view angle.
        float distance = distanceSingleObject / Mathf.Sin(objFov * Mathf.Deg2Rad / 2.0f);

        camera.transform.position = bounds.center;
        // Translate moves along the camera's own local axes by default, so the camera backs away
        // from the centre before LookAt aims it.
        camera.transform.Translate(-Vector3.forward * distance);
        camera.transform.LookAt(bounds.center);
    }
}
