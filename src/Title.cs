/*
 * Each enable shows the stored best score; the rank label gets fixed text.
 */
using UnityEngine;

public class Title : MonoBehaviour
{
	[SerializeField] UILabel HighScore;
	[SerializeField] UILabel ALLRank;
	
	private void OnEnable ()
	{
		HighScore.text = GameManager.Instance.bestScore.ToString();
		ALLRank.text = "99999";
	}
}
