/*
 * Fades out a cloud object and the renderers under it once it is unlocked, while spinning each
 * child all the time. Start collects the direct children, reads each child's name as a float speed
 * factor, and records the cloud's own color and scale. Unlocked starts the fade. Each Update after
 * that grows the cloud and makes it more transparent over CostTime seconds, and points the
 * children at the cloud's material. When the time is up it deactivates the cloud and restores its
 * color and scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cloud_Mat : MonoBehaviour
{
    public List<Renderer> MeshList = new List<Renderer>();
    /// <summary>
    /// Parallel to MeshList: entry i is the parsed name of child i, which is multiplied into
    /// RotSpeed.
    /// </summary>
    List<float> RotSpeedList = new List<float>();
    public Vector3 RotSpeed;
    float Dur;
    Color BaseColor;
    Vector3 BaseScale;

    public bool isUnLocked;
    public bool isDebugKeyUnlock = false;

    bool LastBool = false;
    float LastTime = 0;

    float CostTime = 1f;

    void Start()
    {
        GetChild2List();
        BaseColor = gameObject.GetComponent<Renderer>().material.GetColor("_Color");
        BaseScale = gameObject.transform.localScale;
    }

    void Update()
    {
        AutoRot(MeshList);
        if (Input.GetKeyDown(KeyCode.W) && isDebugKeyUnlock)
        {
            Unlocked(3);
        }
        if (isUnLocked)
        {
            ShareMat(MeshList);
            // CheckTime runs first and sets LastBool for this frame. Dur is the fraction of
            // CostTime that has passed: with CostTime 1 and 0.5 s gone it is about 0.5, so the
            // alpha is halved and the scale is 1.25 times the base.
            Dur += Time.deltaTime / CheckTime(CostTime);

            if (!LastBool)
            {
                Color temp = Color.Lerp(BaseColor, new Color(BaseColor.r, BaseColor.g, BaseColor.b, 0), Dur);
                gameObject.GetComponent<Renderer>().material.SetColor("_Color", temp);
                gameObject.transform.localScale = Vector3.Lerp(BaseScale, BaseScale * 1.5f, Dur);
            }
            else
            {
                // Reached once the time since Unlocked reaches CostTime. Deactivating stops
                // Update, and the reset lets a later Unlocked start again from the base look.
                gameObject.SetActive(isUnLocked = false);
                gameObject.GetComponent<Renderer>().material.SetColor("_Color", BaseColor);
                gameObject.transform.localScale = BaseScale;
            }
        }
    }

    float CheckTime(float dur = 1)
    {
        // Measured from the Time.time recorded by Unlocked, not from Dur.
        if (Time.time - LastTime >= dur)
        {
            LastBool = true;
        }
        else
        {
            LastBool = false;
        }
        return dur;
    }

    void ShareMat(List<Renderer> RenderList)
    {
        for (int i = 0; i < RenderList.Count; i++)
        {
            RenderList[i].material = gameObject.GetComponent<Renderer>().sharedMaterial;
        }
    }

    void GetChild2List()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            MeshList.Add(transform.GetChild(i).GetComponent<Renderer>());
            RotSpeedList.Add(float.Parse(transform.GetChild(i).name));
        }
    }

    void AutoRot(List<Renderer> RenderList)
    {
        for (int i = 0; i < RenderList.Count; i++)
        {
            RenderList[i].transform.Rotate(RotSpeedList[i] * RotSpeed * Time.deltaTime, Space.Self);
        }
    }

    public void Unlocked(float dur = 1)
    {
        CostTime = dur;
        Dur = 0;
        LastTime = Time.time;
        isUnLocked = true;
    }


}
