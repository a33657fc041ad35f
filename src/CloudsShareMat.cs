/*
 * Once at start, gives every child renderer of each listed cloud group this object's shared
 * material, so all of them draw with one material.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudsShareMat : MonoBehaviour
{
    public List<Renderer> CloudGroupList = new List<Renderer>();
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < CloudGroupList.Count; i++)
        {
            for (int j = 0; j < CloudGroupList[i].transform.childCount; j++)
            {
                 CloudGroupList[i].transform.GetChild(j).GetComponent<Renderer>().material = gameObject.GetComponent<Renderer>().sharedMaterial;
            }
        }
    }
}
