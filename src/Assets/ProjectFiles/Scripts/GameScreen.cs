/*
 * Drives the in-game HUD as a single static instance, for the counters, ammo, shrinking area
 * indicator, minimap pointer and power-up badges. Awake wires the screenshot button. ShowScreen
 * then slides that button out and back on a timer. Clicking it runs TakeScreenshot, which hides
 * the HUD groups while CaptureScreenshot grabs the frame and then shows the result. The click also
 * sets GameManager.screenshotTaken, and EndGameDelay reads that flag to decide whether to capture
 * a scoreboard screenshot before showing results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameScreen : UIScreen
{
    private static GameScreen _instance;

    /// <summary>
    /// Yield instructions are cached in fields so the coroutines reuse them instead of allocating
    /// one on every wait.
    /// </summary>
    private WaitForSeconds wf1s = new WaitForSeconds(1);
    private WaitForEndOfFrame wfef = new WaitForEndOfFrame();
    private WaitForSeconds wf5s = new WaitForSeconds(5);
    public static GameScreen Instance
    {
        get       {      return _instance;        }
    }

    public RectTransform CharacterPointer;

    public RectTransform areaIndicator;
    private Vector2 initialAreaIndicatorSize;
    
    public Transform ammoInfo;
    public Text ammoAmountText;
    public Text aliveCount;
    public Text killCount;

    public CanvasGroup ControllerContainer;
    public CanvasGroup MidGroupContainer;
    public RectTransform topRight;
    public RectTransform topLeft;

    public GameObject InventoryWeb;

    // Screenshot and screenshot button
    public Button takeScreenshot;
    public Animator screenshotAnim;
    public RectTransform screenshotHolderRect;
    public RawImage screenshotImage;
    [HideInInspector]
    public RectTransform ssButtonRect; // position of the screenshot button
    [HideInInspector]
    public Vector2 startingPos;
    private Vector2 endPos;
    private bool isOpen; // is the screenshot button screen open?
        
    public List<PowerUpItem> powerUps;

    // Screenshot vars
    private Vector2 widthStart = new Vector2(580, 128);
    private Vector2 widthEnd = new Vector2(390, 128);    

    private void Awake()
    {
        _instance = this;

        ssButtonRect = takeScreenshot.transform as RectTransform;
        takeScreenshot.onClick.AddListener(() => 
        {
            StartCoroutine(TakeScreenshot());
            GameManager.Instance.screenshotTaken = true;
            ssButtonRect.anchoredPosition = startingPos;
        });

        WebGlConfigtarions();

        startingPos = ssButtonRect.anchoredPosition;
        // The slid-out position keeps the button's starting height and moves only x.
        endPos = new Vector2(-195, startingPos.y);

        // The integer division rounds the canvas height down to a multiple of 5, so 1082.7 becomes
        // 1082, then 216, then 1080. That value is used as the holder's width, with the full
        // canvas height as its height.
        int clampedWidth = (int)Values.Instance.uiCanvasRect.sizeDelta.y / 5 * 5;
        screenshotHolderRect.sizeDelta = new Vector2(clampedWidth, Values.Instance.uiCanvasRect.sizeDelta.y);
    }

    private void Update()
    {
        SetCharacterPointerPosition();
    }

    //On Enable
    protected override void ShowScreen()
    {
        base.ShowScreen();

        ssButtonRect.anchoredPosition = startingPos;
        // Normalized time 1 jumps the animation straight to its last frame.
        screenshotAnim.Play("TakeScreenshot", 0, 1f);

        takeScreenshot.enabled = true;
        // Each time the screen is shown, another slide-out-and-back cycle of the button starts.
        StartCoroutine(WaitForButtonMove(endPos, 0.3f));     // moment wait until the next move
    }

    /// <summary>
    /// Waits, slides the button to end, holds it there, then slides it back, with isOpen true only
    /// while it is out.
    /// </summary>
    private IEnumerator WaitForButtonMove(Vector2 end, float seconds)
    {
        yield return wf5s;  // second wait to move the button

        isOpen = true;
        yield return StartCoroutine(MoveOverSeconds(startingPos, end, seconds));
        yield return wf5s;  // second wait after it is in its place
        isOpen = false;
        yield return StartCoroutine(MoveOverSeconds(end, startingPos, seconds));
    }
    private IEnumerator MoveOverSeconds(Vector2 start, Vector2 end, float seconds)
    {
        float elapsedTime = 0;
        // The final assignment after the loop snaps the button exactly onto end, because the last
        // interpolation step usually stops short of t = 1.
        while (elapsedTime <= seconds)
        {
            ssButtonRect.anchoredPosition = Vector2.Lerp(start, end, (elapsedTime / seconds));
            elapsedTime += Time.deltaTime;
            yield return wfef;
        }
        ssButtonRect.anchoredPosition = end;
    }

    public void ShowAmmoInfo()
    {
        ammoInfo.gameObject.SetActive(true);
    }

    public void HideAmmoInfo()
    {
        ammoInfo.gameObject.SetActive(false);
    }

    public void SetAmmoAmountText(int amount)
    {
        ammoAmountText.text = amount.ToString();
    }

    public void AddPowerUp(PowerUpType powerUpType)
    {
        // Only the first item whose type matches is incremented. A type with no matching item is
        // ignored.
        for (int i = 0; i < powerUps.Count; i++)
        {
            if (powerUps[i].PowerUpType == powerUpType) 
            {
                powerUps[i].IncreaseCount();
                break;           
            }
        }
    }

    protected override void HideScreen()
    {
        base.HideScreen();

        // Clears every badge so the next match starts with none shown.
        for (int i = 0; i < powerUps.Count; i++)
        {
            powerUps[i].ResetItem();
        }
    }

    public void SetAreaIndicatorPergentage(float pergentage)
    {
        // The first call records the full size, and every later call scales from it. For example,
        // 50 gives half of the initial width and height.
        if (initialAreaIndicatorSize == Vector2.zero)
        {
            initialAreaIndicatorSize = areaIndicator.sizeDelta;
        }
        areaIndicator.sizeDelta = initialAreaIndicatorSize * pergentage/100;
    }

    public void SetAliveCount(int count)
    {
        aliveCount.text = count.ToString();
    }

    public void SetKillCount(int count)
    {
        killCount.text = count.ToString();
    }

    private void SetCharacterPointerPosition()
    {
        // The pointer is left where it is once the player dies.
        if (GameManager.Instance.playerCharacter.IsAlive)
        {
            // Converts a world position to minimap units, 150 at the full map size. With a MapSize
            // of 100, a position of 50 on an axis gives 75.
            CharacterPointer.anchoredPosition = (GameManager.Instance.playerCharacter.rigidbody.position / Values.Instance.MapSize) * 150;            
        }
    }

    public void EndGame()
    {
        StartCoroutine(EndGameDelay());
    }

    private IEnumerator EndGameDelay()
    {
        // When the rank is not 1 there is a two-second pause before results. Rank 1 waits only for
        // the end of the frame.
        if (ScoreManager.LastRank != 1) { yield return new WaitForSeconds(2f); }
        else { yield return new WaitForEndOfFrame(); }
        DamageScreen.Instance.ResetDamageScreen();
        if (GameManager.Instance.screenshotTaken)
        {
            // The scoreboard capture happens only if the player pressed the screenshot button
            // during the match.
            CaptureScreenshot.instance.TakeScreeshotWithScoreboard(ScoreManager.LastRank, ScoreManager.LastKill, (int)ScoreManager.LastSurviveTime, null);
        }
        GameManager.Instance.UpdateScoreData();
        CameraShake.Instance.isShaking = false;
        GameManager.Instance.ShowResult();
    }

    // Screenshot Taking
    public IEnumerator TakeScreenshot()
    {
        int gap = (int)(Values.Instance.uiCanvasRect.sizeDelta.x - screenshotHolderRect.sizeDelta.x) / 2;

        // Controls and HUD groups are made transparent so they are absent from the captured image,
        // then restored afterwards.
        ControllerContainer.alpha = 0;
        MidGroupContainer.alpha = 0;
        topRight.GetComponent<CanvasGroup>().alpha = 0;
        topLeft.GetComponent<CanvasGroup>().alpha = 0;

        takeScreenshot.enabled = false;
        takeScreenshot.gameObject.SetActive(false);

        // Control returns here only after the capture coroutine finishes, so ScreenshotTexture is
        // ready when it is read below.
        yield return StartCoroutine(CaptureScreenshot.instance.TakeScreenshotCoroutine());

        ControllerContainer.alpha = 1;
        MidGroupContainer.alpha = 1;
        topRight.GetComponent<CanvasGroup>().alpha = 1;
        topLeft.GetComponent<CanvasGroup>().alpha = 1;

        takeScreenshot.gameObject.SetActive(true);

        screenshotAnim.Play("TakeScreenshot", 0, 0f);
        screenshotImage.texture = CaptureScreenshot.instance.ScreenshotTexture;

        // The button stays non-interactable for a second after the preview appears, which blocks
        // repeated captures.
        yield return wf1s;
        takeScreenshot.enabled = true;
    }

    private void WebGlConfigtarions()
    {        
    }
}
