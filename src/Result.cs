/*
 * Fills the result labels from GameManager's run totals on every enable. The luck bonus row
 * appears only when todayLuck is not -1, showing getLuckBonus as a percentage, for example 20%.
 */
using UnityEngine;

public class Result : MonoBehaviour {
	[SerializeField]
	private GameObject luckBonus;
	[SerializeField]
	private UILabel coin;
	[SerializeField]
	private UILabel enemy;
	[SerializeField]
	private UILabel sum;
	[SerializeField]
	private UILabel high;
	[SerializeField]
	private UILabel bonus;
	
	private void OnEnable () {
		if (GameManager.Instance.todayLuck != -1) {
			bonus.text = string.Format("{0}%",GameManager.Instance.getLuckBonus());
			luckBonus.SetActive(true);
		} else {
			luckBonus.SetActive(false);
		}
		coin.text = GameManager.Instance.tempCoin.ToString();
		enemy.text = GameManager.Instance.tempEnemy.ToString();
		sum.text = GameManager.Instance.tempScore.ToString();
		high.text = GameManager.Instance.tempBest.ToString();
	}
}
