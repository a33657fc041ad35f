/*
 * Sets the main camera to render a depth texture on start.
 */
using UnityEngine;
 
public class DepthTextureRender : MonoBehaviour {

	void Start () {
        Camera.main.depthTextureMode = DepthTextureMode.Depth;
	}

    void Update()
    {

    }
}
