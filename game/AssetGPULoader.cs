/*
 * Renders a given object once into a small offscreen texture, using a shared gameplay camera
 * placed just above it. Awake creates the texture and binds it to that camera, each snapshot binds
 * and renders, and OnDestroy releases the texture.
 */
using UnityEngine;

public class AssetGPULoader : MonoBehaviour
{
    private Camera activeCamera;
    RenderTexture _rt;
	// Use this for initialization
	void Awake ()
    {
        // 32x32 colour target with a 24-bit depth buffer.
        _rt = new RenderTexture( 32, 32, 24);
        _rt.Create();

        // The camera comes from StandardGameplayObjects, so that object must be set up before this
        // Awake runs.
        activeCamera = StandardGameplayObjects.assetGPULoaderCamera;
        activeCamera.targetTexture = _rt;
	}
	
	private void Start ()
    {
	}

    private void OnDestroy ()
    {
        _rt.Release();
    }

    public void PreLoadObject(GameObject obj)
    {
        SnapshotObject(obj);
    }

    private void SnapshotObject(GameObject obj)
    {
        Vector3 pos = obj.transform.position;
        // The camera sits 0.5 units above the object's pivot and LookAt aims it straight down at
        // that pivot.
        pos += new Vector3(0, 0.5f, 0);
        
        activeCamera.transform.position = pos;
        activeCamera.transform.LookAt(obj.transform.position);

        activeCamera.targetTexture = _rt;
        // Render draws one frame at once into _rt, outside the camera's normal per-frame
        // rendering.
        activeCamera.Render();

        RenderTexture.active = _rt;
        
        // Detaches the target texture after the render; each call sets it again before rendering.
        activeCamera.targetTexture = null;
        RenderTexture.active = null;
    }
}
