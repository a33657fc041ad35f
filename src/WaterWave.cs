/*
 * Scrolls this renderer's texture offset by OffsetSpeed per second and makes every renderer in
 * RenderList draw with the same material, so they all scroll together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaterWave : MonoBehaviour 
{
   public Vector2 OffsetSpeed;
   float x,y;
   public List<Renderer> RenderList = new List<Renderer>();
   // Update is called once per frame
   void Update () 
   {
      x +=OffsetSpeed.x * Time.deltaTime;
      y +=OffsetSpeed.y * Time.deltaTime;
      GetComponent<Renderer>().material.mainTextureOffset = new Vector2(x,y);
      for (int i=0 ; i<RenderList.Count;++i)
      {
         RenderList[i].material = GetComponent<Renderer>().sharedMaterial;
      }
   }
}
