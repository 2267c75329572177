/*
 * Drives a timed sequence of lighting and water-shader animations while orbiting the camera around
 * a target. Each frame, the branch picked by stageIndex changes the light or the water material a
 * little. The camera then moves to a point on a circle around lookPos and turns to face it. When
 * stageTimer passes the current stage's entry in stageDurations, the timer resets and the next
 * stage begins.
 */
using UnityEngine;

public partial class CameraFollower : MonoBehaviour
{
    void Update()
    {
        // Changes are scaled by Time.deltaTime, so rates are per second: stage 1 adds 0.2
        // intensity per second, which is 1.0 over five seconds. Stage 0 and values above 16 match
        // no branch and animate nothing.
        if (stageIndex == 1)
        {
            light.intensity += Time.deltaTime * 0.2f;
        }
        else if (stageIndex == 2)
        {
            light.intensity -= Time.deltaTime * 0.1f;
            // Lerp with a fixed factor closes 1% of the remaining gap each frame, so how quickly
            // the color nears the target depends on the frame count, not on deltaTime.
            light.color = Color.Lerp(light.color, new Color(1f, 0.736f, 0.044f), 0.01f);
        }
        else if (stageIndex == 3)
        {
            light.color = Color.Lerp(light.color, new Color(1.02f, 0f, 0.044f), 0.003f);
        }
        else if (stageIndex == 4)
        {
            light.color = Color.Lerp(light.color, new Color(1.02f, 1.02f, 1.02f), 0.03f);
        }
        else if (stageIndex == 5)
        {
            // The water rises 1 unit per second in stage 5, and stage 6 lowers it at the same
            // rate.
            water.position += new Vector3(0, Time.deltaTime, 0);
        }
        else if (stageIndex == 6)
        {
            water.position -= new Vector3(0, Time.deltaTime, 0);
        }
        else if (stageIndex == 7)
        {
            // The current shader value is read, changed and written back, so the change builds up
            // from frame to frame.
            float v = waterRenderer.material.GetFloat("_Strength");
            v -= Time.deltaTime * 0.2f;
            waterRenderer.material.SetFloat("_Strength", v);
        }
        else if (stageIndex == 8)
        {
            float v = waterRenderer.material.GetFloat("_Strength");
            v += Time.deltaTime * 0.2f;
            waterRenderer.material.SetFloat("_Strength", v);
        }
        else if (stageIndex == 9)
        {
            // Stages 9 to 15 move different components of "_Range"; components a stage does not
            // change are written back as they were read.
            Vector4 v = waterRenderer.material.GetVector("_Range");
            v.x -= Time.deltaTime * 0.05f;
            waterRenderer.material.SetVector("_Range", v);
        }
        else if (stageIndex == 10)
        {
            Vector4 v = waterRenderer.material.GetVector("_Range");
            v.x += Time.deltaTime * 0.05f;
            waterRenderer.material.SetVector("_Range", v);
        }
        else if (stageIndex == 11)
        {
            Vector4 v = waterRenderer.material.GetVector("_Range");
            v.w += Time.deltaTime * 0.1f;
            waterRenderer.material.SetVector("_Range", v);
        }
        else if (stageIndex == 12)
        {
            Vector4 v = waterRenderer.material.GetVector("_Range");
            v.w -= Time.deltaTime * 0.1f;
            waterRenderer.material.SetVector("_Range", v);
        }
        else if (stageIndex == 13)
        {
            Vector4 v = waterRenderer.material.GetVector("_Range");
            v.z -= Time.deltaTime * 0.25f;
            v.y -= Time.deltaTime * 0.14f;
            waterRenderer.material.SetVector("_Range", v);
        }
        else if (stageIndex == 14)
        {
            light.intensity -= Time.deltaTime * 0.05f;
            Vector4 v = waterRenderer.material.GetVector("_Range");
            v.z += Time.deltaTime * 0.15f;
            v.y -= Time.deltaTime * 0.04f;
            Color col = waterRenderer.material.GetColor("_Bright");
            Color col2 = waterRenderer.material.GetColor("_Dark");
            col = Color.Lerp(col, new Color(1f, 1f, 1f), 0.03f);
            col2 = Color.Lerp(col2, new Color(0.8509804f, 1f, 1f), 0.03f);
            Color col3 = waterRenderer.material.GetColor("_Specular");
            // Specular alpha falls by 0.05 per second here and rises at the same rate in stage 15.
            col3.a -= Time.deltaTime * 0.05f;
            waterRenderer.material.SetColor("_Specular", col3);
            waterRenderer.material.SetColor("_Bright", col);
            waterRenderer.material.SetColor("_Dark", col2);
            waterRenderer.material.SetVector("_Range", v);
        }
        else if (stageIndex == 15)
        {
            Vector4 v = waterRenderer.material.GetVector("_Range");
            v.y += Time.deltaTime * 0.16f;
            v.z += Time.deltaTime * 0.12f;
            v.x += Time.deltaTime * 0.03f;
            Color col = waterRenderer.material.GetColor("_Bright");
            Color col2 = waterRenderer.material.GetColor("_Dark");
            Color col3 = waterRenderer.material.GetColor("_Specular");
            col3.a += Time.deltaTime * 0.05f;
            waterRenderer.material.SetColor("_Specular", col3);
            waterRenderer.material.SetVector("_Range", v);
        }
        else if (stageIndex == 16)
        {
            // Setting -1 stops the sequence: no branch matches -1 and the advance check below
            // skips it, so stageDurations[16] is never read.
            stageIndex = -1;
        }
        stageTimer += Time.deltaTime;
        // Quaternion.Euler takes degrees, so at 3 degrees per second one full orbit takes 120
        // seconds.
        angle += Time.deltaTime * 3f;
        // LookRotation(dir) times forward gives dir's direction, which is then turned around the Y
        // axis by angle and scaled by radius to give an offset on a circle.
        Vector3 startPos = Quaternion.Euler(0, angle, 0) * Quaternion.LookRotation(dir) * Vector3.forward * radius;
        startPos += lookPos.transform.position;
        startPos += new Vector3(0f, yOff, 0f);
        transform.position = startPos;
        transform.LookAt(lookPos.transform);
        // stageDurations is indexed by the current stage, so it needs an entry for every stage the
        // sequence reaches. When a stage ends, the index advances and wraps from 29 to 0.
        if (stageIndex != -1 && stageTimer > stageDurations[stageIndex])
        {
            stageTimer = 0f;
            if (stageIndex == -1)
                return;
            stageIndex += 1;
            stageIndex %= 30;
        }
    }
}
