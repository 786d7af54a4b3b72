/*
 * Covers the view with a colored quad whose alpha is animated for scene transitions. Awake builds
 * the quad mesh and material on this object and publishes the static instance, so other scripts
 * can call FadeIn with a callback, as the license screen does before loading a scene. The shown
 * alpha is the largest of three values: an explicit level, a UI level and the animated level
 * driven by the Fade coroutine. Every change goes through SetMaterialAlpha, which applies the
 * color and enables the renderer only while the alpha is above zero.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Experimental.Rendering;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class OVRScreenFadeCustom : MonoBehaviour
{
    [Tooltip("Fade duration")]
    public float fadeTime = 1.0f;

    [Tooltip("Screen color at maximum fade")]
    public Color fadeColor = new Color(0.01f, 0.01f, 0.01f, 1.0f);

    public bool fadeOnStart = true;


    /// <summary>
    /// Applied to the material on every alpha update; 5000 is the highest queue Unity accepts, so
    /// the quad draws after other geometry.
    /// </summary>
    public int renderQueue = 5000;

    private float explicitFadeAlpha;
    private float animatedFadeAlpha;
    private float uiFadeAlpha;
    private MeshRenderer fadeRenderer;
    private MeshFilter fadeMesh;
    private Material fadeMaterial = null;
    private bool isFading = false;

    /// <summary>
    /// Set at the end of Awake and cleared in OnDestroy; if several copies wake, the last one to
    /// wake is kept.
    /// </summary>
    public static OVRScreenFadeCustom instance { get; private set; }
    public float currentAlpha
    {
        // The strongest of the three fades decides what is shown. Example: explicit 0.2, animated
        // 0.7 and UI 0 give 0.7.
        get { return Mathf.Max(explicitFadeAlpha, animatedFadeAlpha, uiFadeAlpha); }
    }




    void Awake()
    {
        // On objects whose name starts with OculusMRC_, the component removes itself before
        // building the quad or setting instance.
        if (gameObject.name.StartsWith("OculusMRC_"))
        {
            Destroy(this);
            return;
        }       

        // The named shader must be available at runtime for the material to be built.
        fadeMaterial = new Material(Shader.Find("Oculus/Unlit Transparent Color"));

        fadeMesh = gameObject.AddComponent<MeshFilter>();
        fadeRenderer = gameObject.AddComponent<MeshRenderer>();
        Mesh mesh = new Mesh();
        fadeMesh.mesh = mesh;

        // create the fading quad mesh
        Vector3[] verts = new Vector3[4];
        // Half-extents of 2 give a 4 by 4 quad placed one unit along this object's local forward
        // axis.
        float wp = 2.0f;
        float hp = 2.0f;
        float d = 1.0f;
        verts[0] = new Vector3(-wp, -hp, d);
        verts[1] = new Vector3(wp, -hp, d);
        verts[2] = new Vector3(-wp, hp, d);
        verts[3] = new Vector3(wp, hp, d);
        mesh.vertices = verts;

        // The triangles (0,2,1) and (2,3,1) run clockwise as seen from this object's origin, so
        // their front faces point back toward it, matching the -forward normals.
        int[] tris = new int[6];
        tris[0] = 0;
        tris[1] = 2;
        tris[2] = 1;
        tris[3] = 2;
        tris[4] = 3;
        tris[5] = 1;
        mesh.triangles = tris;

        Vector3[] normals = new Vector3[4];
        normals[0] = -Vector3.forward;
        normals[1] = -Vector3.forward;
        normals[2] = -Vector3.forward;
        normals[3] = -Vector3.forward;
        mesh.normals = normals;

        Vector2[] uv = new Vector2[4];
        uv[0] = new Vector2(0, 0);
        uv[1] = new Vector2(1, 0);
        uv[2] = new Vector2(0, 1);
        uv[3] = new Vector2(1, 1);
        mesh.uv = uv;

        explicitFadeAlpha = 0.0f;
        animatedFadeAlpha = 0.0f;
        uiFadeAlpha = 0.0f;

        // With fadeOnStart the cover starts opaque and clears over fadeTime; otherwise the
        // animated alpha is set to 1 and the quad stays opaque.
        if (fadeOnStart)
        {
            FadeIn();
        }
        else
        {
            animatedFadeAlpha = 1.0f;
            SetMaterialAlpha();
        }

        instance = this;
    }





    // Likely to be used for Splash Screen, scene transition
    public void FadeIn(Action callback)
    {
        StartCoroutine(Fade(1.0f, 0.0f, callback));
    }

    /// <summary>
    /// Animates the cover from clear to opaque over fadeTime, then runs the callback.
    /// </summary>
    public void FadeOut(Action callback)
    {
        StartCoroutine(Fade(0.0f, 1.0f, callback));
    }




    /// <summary>
    /// OnEnable runs right after Awake. When fadeOnStart is off it zeroes the stored alphas without
    /// updating the material, so the quad keeps its last applied alpha until the next fade or Set
    /// call.
    /// </summary>
    void OnEnable()
    {
        if (!fadeOnStart)
        {
            explicitFadeAlpha = 0.0f;
            animatedFadeAlpha = 0.0f;
            uiFadeAlpha = 0.0f;
        }
    }

    /// <summary>
    /// Releases the renderer, material and mesh that Awake created; the null checks skip anything
    /// that was never made.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
        if (fadeRenderer != null)
        {
            Destroy(fadeRenderer);
        }
        if (fadeMaterial != null)
        {
            Destroy(fadeMaterial);
        }
        if (fadeMesh != null)
        {
            Destroy(fadeMesh.mesh);
            Destroy(fadeMesh);
        }
    }

    /// <summary>
    /// Clamped to the range 0 to 1, so 1.5 becomes 1.
    /// </summary>
    public void SetUIFade(float level)
    {
        uiFadeAlpha = Mathf.Clamp01(level);

        SetMaterialAlpha();
    }

    /// <summary>
    /// Unlike SetUIFade, the level is stored exactly as given.
    /// </summary>
    public void SetExplicitFade(float level)
    {
        explicitFadeAlpha = level;

        SetMaterialAlpha();
    }

    /// <summary>
    /// Each frame adds the frame time and interpolates the animated alpha. Example: with fadeTime
    /// 1, fading from 1 to 0 after 0.25 s gives 0.75. After the loop the end value is set exactly
    /// and the callback runs. If several fades run at once, each writes animatedFadeAlpha, and the
    /// last write in a frame wins.
    /// </summary>
    IEnumerator Fade(float startAlpha, float endAlpha, Action callback)
    {
        float elapsedTime = 0.0f;

        while (elapsedTime < fadeTime)
        {
            elapsedTime += Time.deltaTime;
            // The clamp keeps an overshooting last frame from passing the end alpha.
            animatedFadeAlpha = Mathf.Lerp(startAlpha, endAlpha, Mathf.Clamp01(elapsedTime / fadeTime));
            SetMaterialAlpha();
            yield return new WaitForEndOfFrame();
        }

        animatedFadeAlpha = endAlpha;
        SetMaterialAlpha();

        if (callback != null)
        {
            callback();
        }
    }

    public void FadeIn()
    {
        StartCoroutine(Fade(1.0f, 0.0f, null));
    }

    public void FadeOut()
    {
        StartCoroutine(Fade(0.0f, 1.0f, null));
    }

    private void SetMaterialAlpha()
    {
        Color color = fadeColor;
        color.a = currentAlpha;
        // The renderer is enabled only while the alpha is above zero, so nothing is drawn when the
        // cover is fully clear.
        isFading = (color.a > 0.0f);

        if (fadeMaterial != null)
        {
            fadeMaterial.color = color;
            fadeMaterial.renderQueue = renderQueue;
            fadeRenderer.material = fadeMaterial;
            fadeRenderer.enabled = isFading;
        }
    }

    /// <summary>
    /// Returns only the animated part, not currentAlpha.
    /// </summary>
    public float getAlpha()
    {
        return animatedFadeAlpha;
    }

    /// <summary>
    /// Reports whether the last SetMaterialAlpha call saw a visible alpha.
    /// </summary>
    public bool IsFade()
    {
        return isFading;
    }
}
