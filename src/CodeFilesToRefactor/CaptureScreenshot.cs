/*
 * Captures frames as textures in four ways: a centered 4:5 crop of the screen with a scaled icon
 * blended onto it, a centered crop shown on a background image, and two renders of a secondary
 * camera into a render texture, one after setting a skin and one after filling a scoreboard. Awake
 * scales the padding and icon to the screen width and caches the icon pixels that the logo capture
 * reads. Each capture destroys its previous texture, waits for the end of the frame, and exposes
 * the result through a read-only property. The static helpers scale a texture on the GPU and read
 * it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaptureScreenshot : MonoBehaviour
{
    public static CaptureScreenshot instance;

    [SerializeField] private Camera secondaryCamera = null;
    [SerializeField] private RenderTexture capturedTexture = null;

    [SerializeField] public GameObject screenshotCanvasObject = null;
    public SkinshotCanvas skinshotCanvas = null;
    public CanvasScaler cs;
    public Texture2D iconTexture;

    public int paddingX;
    public int paddingY;

    public RawImage ScreenshotBackgrounRawImage = null;

    private Texture2D screenshotWithLogoTexture = null;
    private Texture2D screenshotTexture = null;
    private Texture2D skinShotTexture = null;
    private Texture2D screenshotWithScoreboardTexture = null;

    private Color[][] iconPixels;


    public Texture2D ScreenshotWithLogoTexture
    {
        get
        {
            return this.screenshotWithLogoTexture;
        }
    }

    public Texture2D ScreenshotTexture
    {
        get
        {
            return this.screenshotTexture;
        }
    }

    public Texture2D SkinShotTexture
    {
        get
        {
            return this.skinShotTexture;
        }
    }

    public Texture2D ScreenshotWithScoreboardTexture
    {
        get
        {
            return this.screenshotWithScoreboardTexture;
        }
    }



    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Ratio of the real screen width to the CanvasScaler reference width; with a 1920 screen
        // and a 1280 reference it is 1.5, so a padding of 40 becomes 60.
        float similarity = Screen.width / cs.referenceResolution.x;
        paddingX = (int)(paddingX * similarity);
        paddingY = (int)(paddingY * similarity);
        // Shifted down by a fifth of the screen height because this value is used as the icon's
        // row offset in the full-height logo capture, where rows count up from the bottom.
        paddingY -= Screen.height / 5;

        //Load pixel array
        int x = iconTexture.width;
        int y = iconTexture.height;

        // The icon is scaled by the same ratio so it keeps its size relative to the UI.
        iconTexture = ScaledTexture(iconTexture, (int)(x * similarity), (int)(y * similarity));

        Color[] pixels = iconTexture.GetPixels();
        iconPixels = new Color[iconTexture.width][];

        for (int i = 0; i < iconTexture.width; i++)
        {
            iconPixels[i] = new Color[iconTexture.height];
            for (int j = 0; j < iconTexture.height; j++)
            {
                // GetPixels returns rows from bottom to top, so pixel (i, j) sits at i + j *
                // width; the array is indexed [column][row], which makes iconPixels.Length the
                // icon width.
                iconPixels[i][j] = pixels[i + j * iconTexture.width];
            }
        }
    }

    public void TakeScreenshotWithLogo()
    {
        StartCoroutine(TakeScreenshotWithLogoCoroutine());
    }

    public IEnumerator TakeScreenshotWithLogoCoroutine()
    {
        if (screenshotWithLogoTexture != null)
        {
            Destroy(screenshotWithLogoTexture);
        }

        // Waiting for the end of the frame lets ReadPixels copy the fully rendered frame.
        yield return new WaitForEndOfFrame();

        int height = Screen.height;
        // Integer division runs first: on a 1920x1080 screen, width = 216 * 4 = 864 and gap =
        // (1920 - 864) / 2 = 528, giving a centered crop.
        int width = height / 5 * 4;
        int gap = (Screen.width - width) / 2;

        screenshotWithLogoTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
        screenshotWithLogoTexture.ReadPixels(new Rect(gap, 0, width, height), 0, 0);

        int i, j;

        //Draw icon to screenshot
        int iconGap = (width - iconPixels.Length) / 2;
        for (i = 0; i < iconPixels.Length; i++)
        {
            for (j = 0; j < iconPixels[i].Length; j++)
            {
                // Lerp by the icon alpha blends it over the frame: alpha 1 replaces the pixel,
                // alpha 0 leaves it unchanged.
                screenshotWithLogoTexture.SetPixel(iconGap + i, paddingY + j, Color.Lerp(screenshotWithLogoTexture.GetPixel(iconGap + i, paddingY + j), iconPixels[i][j], iconPixels[i][j].a / 1.0f));
            }
        }

        // Uploads the SetPixel changes to the GPU.
        screenshotWithLogoTexture.Apply();
    }

    public void TakeScreenshot()
    {
        StartCoroutine(TakeScreenshotCoroutine());
    }

    public IEnumerator TakeScreenshotCoroutine()
    {
        if (screenshotTexture != null)
        {
            Destroy(screenshotTexture);
        }

        yield return new WaitForEndOfFrame();

        int height = Screen.height;
        // Rounds the height down to a multiple of 5 and uses it as the width, so 1080 gives a 1080
        // square with a gap of 420 on a 1920-wide screen.
        int width = height / 5 * 5;
        int gap = (Screen.width - width) / 2;

        screenshotTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
        screenshotTexture.ReadPixels(new Rect(gap, 0, width, height), 0, 0);
        screenshotTexture.Apply();

        ScreenshotBackgrounRawImage.texture = screenshotTexture;
    }

    public void TakeSkinShoot(int skinIndex, System.Action onComplete)
    {
        StartCoroutine(TakeSkinShootCoroutine(skinIndex, onComplete));
    }

    public IEnumerator TakeSkinShootCoroutine(int skinIndex, System.Action onComplete)
    {
        if (skinShotTexture != null)
        {
            Destroy(skinShotTexture);
        }

        // The skin, canvas and camera are set up before the wait so they are part of the rendered
        // frame.
        skinshotCanvas.SetSkin(skinIndex);
        skinshotCanvas.gameObject.SetActive(true);
        secondaryCamera.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();

        // Renders the secondary camera now, then makes capturedTexture the active target so
        // ReadPixels copies from it rather than from the screen.
        secondaryCamera.Render();
        RenderTexture.active = capturedTexture;
        skinShotTexture = new Texture2D(capturedTexture.width, capturedTexture.height, TextureFormat.RGB24, false);
        skinShotTexture.ReadPixels(new Rect(0, 0, capturedTexture.width, capturedTexture.height), 0, 0);
        skinShotTexture.Apply();

        // Clears the active render texture and hides the capture objects again once the pixels are
        // copied.
        RenderTexture.active = null;
        secondaryCamera.gameObject.SetActive(false);
        skinshotCanvas.gameObject.SetActive(false);
        // skinIndex must be a valid index into the skin store, or this line throws after the
        // capture.
        skinShotTexture.name = SkinStoreManager.Instance.SkinStore.skins[skinIndex].name;

        if (onComplete != null)
        {
            onComplete();
        }
    }

    public void TakeScreeshotWithScoreboard(int rank, int kill, int surviveTime, System.Action onComplete = null)
    {
        StartCoroutine(TakeScreeshotWithScoreboardCoroutine(rank, kill, surviveTime, onComplete));
    }

    /// <summary>
    /// Follows the same steps as the skin capture, but fills the scoreboard with rank, kills and
    /// survive time before the wait.
    /// </summary>
    public IEnumerator TakeScreeshotWithScoreboardCoroutine(int rank, int kill, int surviveTime, System.Action onComplete)
    {
        if (screenshotWithScoreboardTexture != null)
        {
            Destroy(screenshotWithScoreboardTexture);
        }

        screenshotCanvasObject.SetActive(true);
        secondaryCamera.gameObject.SetActive(true);
        ScreenshotScoreboard.Instance.SetScreenshot(rank, kill, surviveTime);
        yield return new WaitForEndOfFrame();

        secondaryCamera.Render();
        RenderTexture.active = capturedTexture;
        screenshotWithScoreboardTexture = new Texture2D(capturedTexture.width, capturedTexture.height, TextureFormat.RGB24, false);
        screenshotWithScoreboardTexture.ReadPixels(new Rect(0, 0, capturedTexture.width, capturedTexture.height), 0, 0);
        screenshotWithScoreboardTexture.Apply();

        RenderTexture.active = null;
        secondaryCamera.gameObject.SetActive(false);
        screenshotCanvasObject.SetActive(false);
        screenshotWithScoreboardTexture.name = "ScreenshotWithScoreboard";

        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Copies the 32-bit pixels into a new mipmapped ARGB32 texture of the same size.
    /// </summary>
    public static Texture2D DublicateTexture(Texture2D src)
    {
        var tmp = new Texture2D(src.width, src.height, TextureFormat.ARGB32, true);
        tmp.SetPixels32(src.GetPixels32());

        return tmp;
    }

    public static Texture2D ScaledTexture(Texture2D src, int width, int height, FilterMode mode = FilterMode.Trilinear)
    {
        Rect texR = new Rect(0, 0, width, height);
        GPUScale(src, width, height, mode);


        Texture2D result = new Texture2D(width, height, TextureFormat.ARGB32, true);

        result.Resize(width, height);

        // Reads from the render texture that GPUScale left active; the GPU-side texture is not
        // updated because Apply is never called.
        result.ReadPixels(texR, 0, 0, true);

        // The temporary render texture is released only after ReadPixels, since it is still the
        // read source until then.
        RenderTexture rtt = RenderTexture.active;
        RenderTexture.active = null;
        Destroy(rtt);

        return result;
    }

    private static void GPUScale(Texture2D src, int width, int height, FilterMode fmode)
    {
        src.filterMode = fmode;
        // Rebuilds the mipmaps so trilinear filtering has smaller levels to sample when shrinking.
        src.Apply(true);

        RenderTexture rtt = new RenderTexture(width, height, 32);

        Graphics.SetRenderTarget(rtt);

        // Maps the unit square onto the whole target, flipping the vertical axis, so the rectangle
        // (0, 0, 1, 1) fills it.
        GL.LoadPixelMatrix(0, 1, 1, 0);

        // Clears to transparent black so the scaled image keeps alpha 0 where the source is
        // transparent.
        GL.Clear(true, true, new Color(0, 0, 0, 0));
        Graphics.DrawTexture(new Rect(0, 0, 1, 1), src);

    }

}
