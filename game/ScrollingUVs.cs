/*
 * Scrolls a texture on one of the renderer's materials by adding uvAnimationRate per second to its
 * offset; the default (1, 0) moves one full texture width each second.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour
{
    public int materialIndex;
    public Vector2 uvAnimationRate = new Vector2(1f, 0f);
    public string textureName = "_MainTex";
    private Vector2 uvOffset = Vector2.zero;

    private void LateUpdate()
    {
        uvOffset += uvAnimationRate * Time.deltaTime;
        // The offset keeps advancing while the renderer is hidden.
        if (renderer.enabled)
        {
            renderer.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
        }
    }
}
