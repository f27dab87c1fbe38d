/*
 * Image effect that passes the camera's rendered frame through a material built from the
 * "Hidden/Huse" shader. The material is created lazily on first access. It is destroyed when the
 * component is disabled, and the next access rebuilds it.
 */
using UnityEngine;

public class ShadowBlur : MonoBehaviour
{
    private Material curMaterial;
    public Shader shader;
    public Vector4 _BlurOffsets = new Vector4(4.0f, 4.0f, 0, 0);
    public Vector4 _MainTex_TexelSize = new Vector4(512, 512, 0, 0);


    public Material myMaterial
    {
        get
        {
            // Created only on first use or after OnDisable destroyed it; the hide flags keep the
            // material and its shader out of the hierarchy and out of saved scenes.
            if (curMaterial == null)
            {
                shader = Shader.Find("Hidden/Huse");
                curMaterial = new Material(shader);
                curMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
                curMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return curMaterial;
        }
    }
    // Use this for initialization
    void Start()
    {
        // The component turns itself off when the platform cannot run image effects at all, or
        // when the shader was found but the GPU cannot run it.
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        if (myMaterial.shader != null && !myMaterial.shader.isSupported)
        {
            enabled = false;
        }
    }

    void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
    {
        // With no shader the frame is still copied unchanged, so the destination never stays
        // empty.
        if (myMaterial.shader != null)
        {
            Graphics.Blit(sourceTexture, destTexture, myMaterial);
        }
        else
        {
            Graphics.Blit(sourceTexture, destTexture);
        }
    }

    void OnDisable()
    {
        if (curMaterial)
        {
            DestroyImmediate(curMaterial);
        }
    }
}
