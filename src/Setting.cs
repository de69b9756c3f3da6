/*
 * Shows the BGM and SE flags as on/off labels. Each handler toggles through GameManager first,
 * then re-reads the flag so the label matches the result.
 */
using UnityEngine;

public class Setting : MonoBehaviour {
	
	[SerializeField]
	private UILabel bgmLabel;
	[SerializeField] 
	private UILabel seLabel;

	// Use this for initialization
	void Start () {
		bgmLabel.text = GameManager.Instance.bgmFlag ? "on":"off";
		seLabel.text = GameManager.Instance.seFlag ? "on":"off";
	}
	
	public void OnOffBGM () {
		GameManager.Instance.OnBGM();
		bgmLabel.text = GameManager.Instance.bgmFlag ? "on":"off";
	}
	public void OnOffSE () {
		GameManager.Instance.OnSE();
		seLabel.text = GameManager.Instance.seFlag ? "on":"off";
	}
}
