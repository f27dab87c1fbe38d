/*
 * Builds a blob shadow for a character from a hidden object that carries both an orthographic
 * camera and a projector. OnEnable makes that object, a render texture and the materials. The
 * camera draws only caster-layer objects, flat-coloured by a replacement shader, into the render
 * texture. The projector multiplies that texture onto receiver layers. LateUpdate moves the pair
 * to centerPosition, aims it along the light, sizes both from extentsPostion and pushes the
 * lightness colour. OnDisable destroys the object and the texture, but the cached materials are
 * kept for the next enable.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// the core of character shadow
/// </summary>

public class CharacterShadowTest : MonoBehaviour
{
    /// <summary>
    /// Replacement shader source that draws every caster in one flat colour, _ShadowLightness, with
    /// culling and depth writes off.
    /// </summary>
    private static string shadowMatString =
		"Shader \"Hidden/ShadowMat\" {\r\n\t\t\tProperties {\r\n\t\t\t\t_ShadowLightness (\"_ShadowLightness\", Color) = (0,0,0,0)\r\n\t\t\t}\r\n\t\t\tSubShader {\r\n\t\t\t\tPass {\r\n\t\t\t\t\tCull Off ZWrite Off\r\n\t\t\t\t\tColor [_ShadowLightness]\r\n\t\t\r\n\t\t\t\t}\r\n\t\t\t}\r\n\t\t\tFallback off\r\n\t\t}";
    /// <summary>
    /// Projector shader source whose Blend DstColor Zero multiplies the receiver by the shadow map,
    /// then fades it by the falloff texture over the projector's depth.
    /// </summary>
    private static string projectorMatString =
		"	Shader \"Hidden/ShadowProjectorMultiply\" { \r\n	Properties {\r\n		_ShadowTex (\"Cookie\", 2D) = \"white\" { TexGen ObjectLinear }\r\n		_FalloffTex (\"FallOff\", 2D) = \"white\" { TexGen ObjectLinear	}\r\n	}\r\n	Subshader {\r\n		Pass {\r\n			ZWrite off\r\n			Offset -1, -1\r\n			Fog { Color (1, 1, 1) }\r\n			ColorMask RGB\r\n			Blend DstColor Zero\r\n			SetTexture [_ShadowTex] {\r\n				combine texture, ONE - texture\r\n				Matrix [_Projector]\r\n			}\r\n			SetTexture [_FalloffTex] {\r\n				constantColor (1,1,1,0)\r\n				combine previous lerp (texture) constant\r\n				Matrix [_ProjectorClip]\r\n			}\r\n		}\r\n	}\r\n}";
    /// <summary>
    /// Same multiply projection without the falloff stage, used when no falloff texture is
    /// assigned.
    /// </summary>
    private static string projectorMatNoFallOffString =
		"	Shader \"Hidden/ShadowProjectorMultiply\" { \r\n	Properties {\r\n		_ShadowTex (\"Cookie\", 2D) = \"white\" { TexGen ObjectLinear }\r\n		_FalloffTex (\"FallOff\", 2D) = \"white\" { TexGen ObjectLinear	}\r\n	}\r\n	Subshader {\r\n		Pass {\r\n			ZWrite off\r\n			Offset -1, -1\r\n			Fog { Color (1, 1, 1) }\r\n			ColorMask RGB\r\n			Blend DstColor Zero\r\n			SetTexture [_ShadowTex] {\r\n				combine texture, ONE - texture\r\n				Matrix [_Projector]\r\n			}\r\n		}\r\n	}\r\n}";

    public List<Renderer> mRenderList = new List<Renderer>();
    public bool isUsedBlur = false;
    /// <summary>
    /// Grey level of the shadow. At 0.3 the casters are drawn as (0.3,0.3,0.3), so shadowed
    /// receivers keep 30 percent of their colour, while the white background leaves them unchanged.
    /// It is clamped to 0..1 each frame.
    /// </summary>
    public float lightNess = 0.3f;
    /// <summary>
    /// Depth of the projector volume past its near plane, in world units.
    /// </summary>
    public float castingDistance = 10.0f;
    public int textureSize = 512;
    /// <summary>
    /// Must be non-zero, or OnEnable disables the script. Any caster layers are removed from the
    /// receiver mask there.
    /// </summary>
    public LayerMask shadowCasterLayer = 0;
    public LayerMask shadowReceiverLayer = -1;

    public Material m_ShadowMaterial;
    public Material m_ProjectorMaterial;
    public Material m_ProjectorNoFallOffMaterial;

    public Transform lightTrans;
    public Texture falloffTex;
    /// <summary>
    /// Last lightness sent to the shader globals, so the global is only set again when lightNess
    /// changes.
    /// </summary>
    private float mLightNess = 0.0f;

    private RenderTexture mShadowmap;

    public Camera mShadowCamera;
    public Projector mShowProjector;
    public Transform mShowProjectorTrans;
    public Shader mShowShader;

    /// <summary>
    /// Lazily compiles the material from the embedded source. The projector getters below follow
    /// the same pattern, so each material is built once and then reused across enables.
    /// </summary>
    private Material shadowMaterial
    {
        get
        {
            if (m_ShadowMaterial == null)
            {
                m_ShadowMaterial = new Material(shadowMatString);
                m_ShadowMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
                m_ShadowMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_ShadowMaterial;
        }
    }

    private Material projectorMaterial
    {
        get
        {
            if (m_ProjectorMaterial == null)
            {
                m_ProjectorMaterial = new Material(projectorMatString);
                m_ProjectorMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
                m_ProjectorMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_ProjectorMaterial;
        }
    }

    private Material projectorNoFallOffMaterial
    {
        get
        {
            if (m_ProjectorNoFallOffMaterial == null)
            {
                m_ProjectorNoFallOffMaterial = new Material(projectorMatNoFallOffString);
                m_ProjectorNoFallOffMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
                m_ProjectorNoFallOffMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_ProjectorNoFallOffMaterial;
        }
    }

    public Transform centerPosition;
    private Vector3 centerPos;

    /// <summary>
    /// Half-size of the shadow volume; only its largest component is used, as the orthographic
    /// size.
    /// </summary>
    public Vector3 extentsPostion;

    private bool GetAllRendererBounds(out Vector3 center, out Vector3 extents)
    {
        int nRendererCount = mRenderList.Count;

        bool bValid = false;

        Vector3 mLeftBottomPos = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 mRightTopPos = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        for (int i = 0; i < nRendererCount; i++)
        {
            Renderer render = mRenderList[i];

            if (render != null)
            {
                Bounds b = render.bounds;
                Vector3 c = b.center;
                Vector3 e = b.extents;

                if ((c.x - e.x) < mLeftBottomPos.x)
                {
                    mLeftBottomPos.x = (c.x - e.x);
                }

                if ((c.x + e.x) > mRightTopPos.x)
                {
                    mRightTopPos.x = (c.x + e.x);
                }

                if ((c.y - e.y) < mLeftBottomPos.y)
                {
                    mLeftBottomPos.y = (c.y - e.y);
                }


                if ((c.y + e.y) > mRightTopPos.y)
                {
                    mRightTopPos.y = (c.y + e.y);
                }

                if ((c.z + e.z) > mRightTopPos.z)
                {
                    mRightTopPos.z = (c.z + e.z);
                }

                if ((c.z - e.z) < mLeftBottomPos.z)
                {
                    mLeftBottomPos.z = (c.z - e.z);
                }
                bValid = true;
            }
        }

        center.x = mRightTopPos.x + mLeftBottomPos.x;
        center.x *= 0.5f;

        center.y = mRightTopPos.y + mLeftBottomPos.y;
        center.y *= 0.5f;

        center.z = mRightTopPos.z + mLeftBottomPos.z;
        center.z *= 0.5f;

        extents.x = (mRightTopPos.x - mLeftBottomPos.x) * 1.5f;
        extents.y = (mRightTopPos.y - mLeftBottomPos.y) * 1.5f;
        extents.z = (mRightTopPos.z - mLeftBottomPos.z) * 1.5f;
        return bValid;
    }


    void  OnEnable()
    {
        Debug.Log(SenceControl.Instance.lightDirection);
        // The light's transform comes from the scene singleton, and the projector copies its
        // rotation each frame.
        lightTrans = SenceControl.Instance.lightDirection;
        if (lightTrans == null || shadowCasterLayer == 0)
        {
            Debug.Log("No shadow caster layer assigned! Disabling CharacterShadow script");
            enabled = false;
            return;
        }

        // Example: casters on layer 8 (mask 256) and receivers -1 (all) give receivers all layers
        // except 8, so the projector never darkens the casters themselves.
        shadowReceiverLayer &= ~shadowCasterLayer;

        // Colour-only target with no depth buffer; ARGB1555 is used only when supported, otherwise
        // the default format stays.
        mShadowmap = new RenderTexture(textureSize, textureSize, 0);
        if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB1555))
            mShadowmap.format = RenderTextureFormat.ARGB1555;
        mShadowmap.hideFlags = HideFlags.HideAndDontSave;
        mShadowmap.name = " _Shadowmap";
        mShadowmap.useMipMap = false;

        GameObject go = new GameObject("_ShadowProjector");
        go.hideFlags = HideFlags.HideAndDontSave;
        mShowProjectorTrans = go.transform;
        // Starting pose looks straight down; LateUpdate replaces it with the light's rotation
        // whenever lightTrans is set.
        mShowProjectorTrans.localRotation = Quaternion.AngleAxis(90, Vector3.right);

        mShowShader = shadowMaterial.shader;

        // The camera sits on the same object as the projector, so the image it renders lines up
        // with what the projector throws.
        mShadowCamera = go.AddComponent(typeof(Camera)) as Camera;
        // A white clear plus flat grey casters gives a map where only silhouettes darken under the
        // multiply blend.
        mShadowCamera.clearFlags = CameraClearFlags.SolidColor;
        mShadowCamera.backgroundColor = Color.white;
        mShadowCamera.cullingMask = shadowCasterLayer;
        mShadowCamera.orthographic = true;
        mShadowCamera.aspect = 1.0f;
        mShadowCamera.renderingPath = RenderingPath.VertexLit;
        mShadowCamera.targetTexture = mShadowmap;

        // With blur on, ShadowBlur runs as an image effect on this camera and filters the shadow
        // map as it is rendered.
        if (isUsedBlur)
            mShadowCamera.gameObject.AddComponent<ShadowBlur>();

        // A null tag replaces the shader of every object the camera draws, not only those with a
        // matching tag.
        mShadowCamera.SetReplacementShader(mShowShader, null);

        Material mat = null;
        if (falloffTex == null)
            mat = projectorNoFallOffMaterial;
        else
            mat = projectorMaterial;

        mat.shader.hideFlags = HideFlags.HideAndDontSave;
        mat.hideFlags = HideFlags.HideAndDontSave;
        mat.SetTexture("_ShadowTex", mShadowmap);

        if (falloffTex != null)
            mat.SetTexture("_FalloffTex", falloffTex);

        mShowProjector = go.AddComponent(typeof(Projector)) as Projector;
        mShowProjector.orthographic = true;
        // ignoreLayers is the inverse of the receiver mask, so the shadow lands only on receiver
        // layers.
        mShowProjector.ignoreLayers = ~shadowReceiverLayer;
        mShowProjector.material = mat;
    }

    void LateUpdate()
    {
        // centerPosition must be assigned; it drives the position every frame.
        Vector3 center = centerPosition.position;
        Vector3 extents = extentsPostion;
        // Example: extents (1, 2, 0.5) give size 2, so both views cover a 4 by 4 unit square.
        float size = extents.x;
        if (extents.y > size)
            size = extents.y;
        if (extents.z > size)
            size = extents.z;

        mShowProjectorTrans.position = center;

        if (lightTrans != null)
            mShowProjectorTrans.rotation = lightTrans.rotation;

        mShadowCamera.orthographicSize = size;
        // A negative near plane lets the orthographic camera capture casters behind the centre as
        // well as in front of it.
        mShadowCamera.nearClipPlane = -size;
        mShadowCamera.farClipPlane = size;

        mShowProjector.orthographicSize = size;
        // With size 2 and castingDistance 10, the projector spans -0.4 to 9.6 along the light
        // direction.
        mShowProjector.nearClipPlane = -size * 0.2f;
        mShowProjector.farClipPlane = mShowProjector.nearClipPlane + castingDistance;

        lightNess = Mathf.Clamp01(lightNess);
        if (lightNess != mLightNess)
        {
            mLightNess = lightNess;
            // Alpha is 0; the colour is set globally so the replacement shader picks it up for
            // every caster.
            Shader.SetGlobalColor("_ShadowLightness", new Color(mLightNess, mLightNess, mLightNess, 0.0f));
        }
    }

    void OnDisable()
    {
        // Unparents this object's own children before the hidden projector object is destroyed.
        transform.DetachChildren();
        mRenderList.Clear();

        if (mShowProjectorTrans != null)
        {
            mShowProjectorTrans.parent = null;

            // Destroying the object also removes its camera, projector and any ShadowBlur on it;
            // the fields are cleared so a later enable builds fresh ones.
            DestroyImmediate(mShowProjectorTrans.gameObject);
        }
        mShowProjectorTrans = null;
        mShadowCamera = null;
        mShowProjector = null;

        if (mShadowmap != null)
            DestroyImmediate(mShadowmap);
        mShadowmap = null;
    }

}
