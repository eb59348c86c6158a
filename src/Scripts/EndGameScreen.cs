/*
 * Builds the end-of-match panel from ScoreManager's last rank, kill count and survive time each
 * time the screen is shown. Rank 1 shows the victory board and restarts its animation; any other
 * rank shows the defeat board with an icon for second, third or any lower place. Both buttons lead
 * to GameManager.FinishGame, and hiding after a win calls ResetConfetti and turns the victory
 * animation back off.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EndGameScreen : UIScreen
{
	public Button Container;

	public GameObject VictoryBoard;

	public GameObject DefeatBoard;

	public GameObject VictoryIcon;

	public Animator VictoryAnim;

	public GameObject SecondIcon;

	public GameObject ThirdIcon;

	public GameObject DefeatIcon;

	public Button Close;

	[Space(10f)]
	[Header("Victory Panel")]
	public TextMeshProUGUI VictoryLastKill;

	public TextMeshProUGUI LastVictoryTime;

	[Space(10f)]
	[Header("Defeat Panel")]
	public TextMeshProUGUI DefeatRank;

	public TextMeshProUGUI DefeatLastKill;

	public TextMeshProUGUI DefeatSurviveTime;

	private void Awake()
	{
		// Tapping the background ends the game only after a loss; after a win only the Close
		// button does.
		Container.onClick.AddListener(delegate
		{
			if (ScoreManager.LastRank != 1)
			{
				GameManager.Instance.FinishGame();
			}
		});
		Close.onClick.AddListener(delegate
		{
			GameManager.Instance.FinishGame();
		});
	}

	protected override void ShowScreen()
	{
		base.ShowScreen();
		if (ScoreManager.LastRank == 1)
		{
			VictoryBoard.SetActive(value: true);
			VictoryIcon.SetActive(value: true);
			VictoryAnim.gameObject.SetActive(value: true);
			// Layer -1 and normalized time 0 restart the Show state from its beginning every time
			// the screen opens, even if it played before.
			VictoryAnim.Play("Show", -1, 0f);
			VictoryLastKill.text = ScoreManager.LastKill.ToString();
			LastVictoryTime.text = ScoreManager.LastSurviveTime.ToString();
			DefeatBoard.SetActive(value: false);
			DefeatIcon.SetActive(value: false);
			SecondIcon.SetActive(value: false);
			ThirdIcon.SetActive(value: false);
		}
		else
		{
			VictoryBoard.SetActive(value: false);
			VictoryIcon.SetActive(value: false);
			// Rank 5, for example, shows as "#5" and falls to the last branch below, which shows
			// the generic defeat icon.
			DefeatRank.text = $"#{ScoreManager.LastRank}";
			DefeatLastKill.text = ScoreManager.LastKill.ToString();
			DefeatSurviveTime.text = ScoreManager.LastSurviveTime.ToString();
			DefeatBoard.SetActive(value: true);
			if (ScoreManager.LastRank == 2)
			{
				DefeatIcon.SetActive(value: false);
				SecondIcon.SetActive(value: true);
				ThirdIcon.SetActive(value: false);
			}
			else if (ScoreManager.LastRank == 3)
			{
				DefeatIcon.SetActive(value: false);
				SecondIcon.SetActive(value: false);
				ThirdIcon.SetActive(value: true);
			}
			else
			{
				DefeatIcon.SetActive(value: true);
				SecondIcon.SetActive(value: false);
				ThirdIcon.SetActive(value: false);
			}
		}
	}

	protected override void HideScreen()
	{
		base.HideScreen();
		// Mirrors ShowScreen: only the rank-1 path switched the victory animation object on, so
		// only that path switches it off here.
		if (ScoreManager.LastRank == 1)
		{
			GameManager.Instance.ResetConfetti();
			VictoryAnim.gameObject.SetActive(value: false);
		}
	}
}
