/*
 * Slides a button into view and pulses its icon once the promotion handler delivers an image.
 * OnEnable subscribes to two events and sets the starting state from the handler's loaded and
 * shown flags, and OnDisable removes both subscriptions. A success event with a texture swaps in a
 * new icon, slides the button to endPosition over half a second, and starts an endless pulse. A
 * session-count change snaps the button back and stops all coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DalraVo.Crosspromotion
{
    public class CrossPromotionButton : MonoBehaviour
    {
        [SerializeField]
        Button button;
        [SerializeField]
        Image appIcon;
        RectTransform buttonRect;
        bool loaded;
        /// <summary>
        /// These yield instructions are created once and reused on every loop iteration.
        /// </summary>
        WaitForSeconds wfs = new WaitForSeconds(10);
        WaitForEndOfFrame wfef = new WaitForEndOfFrame();

        Vector2 startPosition;
        Vector2 endPosition;

        void Awake()
        {
            buttonRect = (RectTransform)button.transform;
            startPosition = buttonRect.anchoredPosition;
            // Only x changes: the shown position is x = 36 at the button's original height, while
            // startPosition is wherever the layout first placed the button.
            endPosition = new Vector2(36, buttonRect.anchoredPosition.y);
        }

        void OnEnable()
        {
            CrossPromotionHandler.OnCrossPromotionSuccess += CrossPromotionHandler_OnCrossPromotionSuccess;

            Utils.OnSessionCountChanged += OnSessionCountChanged;

            if (CrossPromotionHandler.Instance != null)
            {
                if (CrossPromotionHandler.Instance.IsAdLoaded())
                {
                    if (!CrossPromotionHandler.Instance.IsAdShowed())
                    {
                        // Loaded but not yet shown: reset to the start position and run the
                        // success path so the button slides in.
                        buttonRect.anchoredPosition = startPosition;
                        CrossPromotionHandler_OnCrossPromotionSuccess(CrossPromotionHandler.Instance.GetAdTexture());
                    }
                    else
                    {
                        // Already shown: place the button at the end position at once, without
                        // sliding, and resume pulsing.
                        buttonRect.anchoredPosition = endPosition;
                        StartCoroutine(ScaleUpDown());
                    }
                }
                else {
                    buttonRect.anchoredPosition = startPosition;
                }
            }
            else
            {
                buttonRect.anchoredPosition = startPosition;
            }
        }

        void OnDisable()
        {
            CrossPromotionHandler.OnCrossPromotionSuccess -= CrossPromotionHandler_OnCrossPromotionSuccess;

            Utils.OnSessionCountChanged -= OnSessionCountChanged;
        }

        void Start()
        {
            // The handler instance must exist by the time Start runs; a click calls its
            // ShowStorePage directly.
            button.onClick.AddListener(CrossPromotionHandler.Instance.ShowStorePage);
        }

        void CrossPromotionHandler_OnCrossPromotionSuccess(Texture2D resultTexture)
        {
            if (resultTexture != null)
            {
                // clear loaded texture
                if (appIcon.sprite != null && appIcon.sprite.texture != null && appIcon.sprite.texture != resultTexture)
                {
                    // The old icon texture is destroyed only when a different texture arrives, so
                    // a repeated texture is not destroyed while it is still in use.
                    Destroy(appIcon.sprite.texture);
                }

                appIcon.sprite = Sprite.Create(resultTexture, new Rect(0, 0, resultTexture.width, resultTexture.height), Vector2.zero);

                StartCoroutine(MoveOverSeconds(endPosition, .5f));
                StartCoroutine(ScaleUpDown());
            }
            else
            {
                buttonRect.anchoredPosition = startPosition;
            }
        }

        void OnSessionCountChanged()
        {
            buttonRect.anchoredPosition = startPosition;
            StopAllCoroutines();
        }

        IEnumerator ScaleUpDown()
        {
            while (true)
            {
                // Each cycle waits 10 seconds, scales up to 1.1 over 0.3 s, then back to 1 over
                // 0.3 s; the loop never ends on its own.
                yield return wfs;
                yield return StartCoroutine(ScaleOverSeconds(1.1f, .3f));
                yield return StartCoroutine(ScaleOverSeconds(1f, .3f));
            }

        }

        IEnumerator ScaleOverSeconds(float end, float seconds)
        {
            float elapsedTime = 0;
            float startingScale = appIcon.transform.localScale.x;
            float currentScale = 0;
            while (elapsedTime <= seconds)
            {
                currentScale = Mathf.Lerp(startingScale, end, elapsedTime / seconds);
                appIcon.transform.localScale = Vector3.one * currentScale;
                elapsedTime += Time.deltaTime;

                yield return wfef;
            }

            // The loop can stop just short of the target, so the final value is set exactly here.
            // For example, at 0.15 of 0.3 s, scaling from 1 to 1.1 gives 1.05.
            appIcon.transform.localScale = Vector3.one * end;
        }

        IEnumerator MoveOverSeconds(Vector2 end, float seconds)
        {
            float elapsedTime = 0;
            Vector2 startingPos = buttonRect.anchoredPosition;
            while (elapsedTime <= seconds)
            {
                buttonRect.anchoredPosition = Vector2.Lerp(startingPos, end, (elapsedTime / seconds));
                elapsedTime += Time.deltaTime;

                yield return wfef;
            }

            buttonRect.anchoredPosition = end;
        }

    }
}
