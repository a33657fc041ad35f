/*
 * Plays a coin burst: coins from CoinList are released one every 0.1 s and fly upward at UpSpeed.
 * After half of DebugFrame frames they fall under DownSpeed, drift toward their P_Dir_List
 * direction and spin. Timing counts Update calls in Frame, not seconds, and a run ends after
 * CoinList.Count * DebugFrame frames, with the parent material fading during the last DebugFrame
 * of them. Enter resets and restarts a run, and Exit resets and stops it. The coins copy the
 * parent's material every frame, so they fade with it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoinEffect : MonoBehaviour
{
    public List<GameObject> CoinList = new List<GameObject>();
    /// <summary>
    /// Frame value at which each coin was released. The lists here are indexed like CoinList, and
    /// P_Dir_List needs an entry for every coin.
    /// </summary>
    List<int> FrameList = new List<int>();
    public List<Vector3> P_Dir_List = new List<Vector3>();
    List<Vector3> V_TargetList = new List<Vector3>();
    List<Vector3> P_TargetList = new List<Vector3>();
    List<Vector3> MoveDirlist = new List<Vector3>();

    public float UpSpeed = 0;
    public float DownSpeed = 0;

    float FadeTime = 0;
    public int DebugFrame = 60;
    int Frame = 0;

    int Index = 0;

    float LastTime = 0;

    /// <summary>
    /// Starts true, so the burst plays once without Enter being called.
    /// </summary>
    bool IsEnter = true;

    public void Enter()
    {
        LastTime = 0;

        for (int i = 0; i < CoinList.Count; i++)
        {
            CoinList[i].transform.localPosition = Vector3.zero;
            CoinList[i].transform.localRotation = Quaternion.Euler(0, 0, 45);
            CoinList[i].gameObject.SetActive(false);
        }
        GetComponent<Renderer>().material.SetColor("_Color", Color.white);

        FadeTime = 0;
        MoveDirlist.Clear();
        P_TargetList.Clear();
        V_TargetList.Clear();
        FrameList.Clear();

        Index = 0;
        Frame = 0;

        IsEnter = true;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            Enter();
        }

        if (!IsEnter) return;

        // LastTime == 0 lets the first coin out at once after Enter or Exit has reset it.
        if (Time.time - LastTime >= 0.1f || LastTime == 0)
        {
            if (Index < CoinList.Count)
            {
                LastTime = Time.time;
                MoveDirlist.Add(Vector3.zero);
                V_TargetList.Add(Vector3.up * UpSpeed);
                P_TargetList.Add(Vector3.zero);

                FrameList.Add(Frame);

                CoinList[Index].gameObject.SetActive(true);

                Index++;
            }
        }
        for (int i = 0; i < Index; i++)
        {
            // This is the coin's age in frames. With 5 coins and DebugFrame 60, a coin keeps
            // moving for 300 frames after release and starts falling at age 30 (integer halving).
            if ((Frame - FrameList[i]) <= (CoinList.Count * DebugFrame))
            {
                if ((Frame - FrameList[i]) >= (DebugFrame / 2))
                {
                    V_TargetList[i] -= Vector3.up * DownSpeed * Time.deltaTime;
                    // MoveTowards from zero caps the drift at length 5: a direction of length 8
                    // becomes length 5, and one of length 3 is kept.
                    P_TargetList[i] = Vector3.MoveTowards(Vector3.zero, P_Dir_List[i], 5);
                    CoinList[i].transform.Rotate(Vector3.up * 360 * Time.deltaTime, Space.Self);
                }
                MoveDirlist[i] = P_TargetList[i] + V_TargetList[i];
                CoinList[i].transform.localPosition += MoveDirlist[i] * Time.deltaTime;
            }

            // FadeTime grows once per released coin each frame. With 5 coins out, the alpha reaches 0
            // after about 0.2 s.
            if (Frame >= ((CoinList.Count - 1) * DebugFrame) && Frame <= (CoinList.Count * DebugFrame))
            {
                FadeTime += Time.deltaTime;
                Color temp = Color.Lerp(Color.white, new Color(1, 1, 1, 0), FadeTime);
                gameObject.GetComponent<Renderer>().material.SetColor("_Color", temp);
            }

            if (Frame == (CoinList.Count * DebugFrame))
            {
                // Returning skips ShareMat and Frame++, so the next run starts from the reset
                // values.
                Exit();
                return;
            }
        }
        ShareMat();
        Frame++;
    }

    void Exit()
    {
        IsEnter = false;

        LastTime = 0;
        FadeTime = 0;

        for (int i = 0; i < CoinList.Count; i++)
        {
            CoinList[i].transform.localPosition = Vector3.zero;
            CoinList[i].transform.localRotation = Quaternion.Euler(0, 0, 45);
            CoinList[i].gameObject.SetActive(false);
        }
        GetComponent<Renderer>().material.SetColor("_Color", Color.white);

        MoveDirlist.Clear();
        P_TargetList.Clear();
        V_TargetList.Clear();
        FrameList.Clear();

        Index = 0;
        Frame = 0;
    }

    void ShareMat()
    {
        for (int i = 0; i < CoinList.Count; i++)
        {
            CoinList[i].GetComponent<Renderer>().material = GetComponent<Renderer>().material;
        }
    }

}
