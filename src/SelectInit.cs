/*
 * First-time picker on page 0: the first button click sets the main, the second sets the sub and
 * opens the confirm panel; OnReSelect clears both marks and re-enables their buttons for another
 * try, and OnStart passes the indexes to InitGameStart.
 */
using UnityEngine;

public class SelectInit : MonoBehaviour
{
	[SerializeField] GameObject selectP,confirmP;
	[SerializeField] bool mainFlag;
	[SerializeField] int mainNum,subNum;
	[SerializeField] Transform mainSelect,subSelect;
	[SerializeField] UIButton[] selectBtns;

	private void ShowConfirm()
	{
		selectP.SetActive(false);
		confirmP.SetActive(true);
	}
	
	private void HideConfirm()
	{
		selectP.SetActive(true);
		confirmP.SetActive(false);
	}
	
	// Use this for initialization
	void Start ()
	{
		mainFlag = true;
		HideConfirm();
	}
	
	public void OnReSelect()
	{
		HideConfirm();
		
		mainFlag = true;

		mainSelect.gameObject.SetActive(false);
		subSelect.gameObject.SetActive(false);
		
		// Re-enables the previous picks' buttons; mainNum and subNum keep their old values until
		// the next clicks overwrite them.
		selectBtns[mainNum].isEnabled = true;
		selectBtns[subNum].isEnabled = true;
	}
	
	public void OnSelect()
	{
		// Button names must be integer slot indexes, or int.Parse throws.
		int num = int.Parse(UIButton.current.name);
		
		if(mainFlag)
		{
			//敵選択の場合は自分を戻す
			mainFlag = false;
			mainNum = num;
			
			mainSelect.gameObject.SetActive(true);
			mainSelect.position = selectBtns[num].transform.position;
			selectBtns[num].isEnabled = false;
			
			GameManager.Instance.play.ChangeMainCharacter(0,mainNum);
		}
		else
		{
			//自身選択の場合は敵を戻す
			subNum = num;
			
			subSelect.gameObject.SetActive(true);
			subSelect.position = selectBtns[num].transform.position;
			selectBtns[num].isEnabled = false;
			
			GameManager.Instance.play.ChangeSubCharacter(0,subNum);
			
			ShowConfirm();
		}	
	}

	public void OnStart()
	{
		GameManager.Instance.InitGameStart(mainNum,subNum);
	}
}
