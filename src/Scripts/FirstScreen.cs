/*
 * Start menu whose play button sets TutorialScreen.from to 1 and then opens the tutorial screen
 * through UIScreenController.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstScreen : MonoBehaviour
{
	public Button playButton;

	public RectTransform ScreenContainer;

	private void Awake()
	{
		WebGlConfigtarions();
	}

	private void Start()
	{
		playButton.onClick.AddListener(StartGame);
	}

	public static void StartGame()
	{
		TutorialScreen.from = 1;
		UIScreenController.Instance.OpenTutorialScreen();
	}

	private void WebGlConfigtarions()
	{
	}
}
