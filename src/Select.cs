/*
 * Character select screen paging through character types: tempPage is the page on view, mType and
 * mainNum locate the main pick, sType and subNum the sub pick, and mainFlag says which of the two
 * a click assigns. Start loads the saved picks and draws the page; OnSelect either opens the
 * unlock confirm for a locked slot or reassigns a pick, swapping when it would collide; PageChange
 * redraws slots, marks and arrows. Page pageMax is a placeholder on which the selection handlers
 * return early.
 */
using UnityEngine;

public class Select : MonoBehaviour
{
	[SerializeField] UILabel myCoin;
	[SerializeField] UILabel nowPage;
	[SerializeField] GameObject choiceP,confirmP,comingSoon;
	
	[SerializeField] bool mainFlag; 
	//敵
	[SerializeField] int mainNum,subNum;
	//味方
	[SerializeField] int mType, sType;
	[SerializeField] UISprite mainSP,subSP,mainBSP,subBSP,mainTagSP,subTagSP;
	[SerializeField] UIButton mainBtn,subBtn;
	[SerializeField] Transform mainSelect,subSelect,selectMark;
	//キャラクターの確認画面用
	[SerializeField] int tempPage;
	[SerializeField] int pageMax;
	[SerializeField] UISprite[] charaSPs,charaFaceSPs,charaBackSPs;
	[SerializeField] UIAtlas[] charaAtlas;
	[SerializeField] UILabel[] charaValue;
	[SerializeField] UISprite[] valueFrame;
	[SerializeField] UIButton[] selectBtns;
	[SerializeField] UIButton LB,RB;

	//確認画面用の試験変数
	[SerializeField] int tempNum;
	
	[SerializeField] UIAtlas confirmAtlas;
	[SerializeField] UISprite confirmFace;
	[SerializeField] UILabel confirmValue,confirmLabel;
	[SerializeField] GameObject confirmBtns,FailedBtn;
	
	/// <summary>
	/// Reached only for locked slots, so charaValue[tempNum] still holds the unlock cost PageChange
	/// wrote there.
	/// </summary>
	private void ShowConfirm()
	{
		choiceP.SetActive(false);
		confirmP.SetActive(true);
		confirmAtlas.replacement = GameManager.Instance.play.getAtlas(tempPage,tempNum);
		confirmValue.text = charaValue[tempNum].text;
	}
	
	public void HideConfirm()
	{
		choiceP.SetActive(true);
		confirmP.SetActive(false);
	}
	
	/// <summary>
	/// On success, refreshes the coin label and redraws the page so the slot shows unlocked;
	/// otherwise switches the confirm panel into its shortage state.
	/// </summary>
	public void OnAnLockConfirm()
	{
		if(GameManager.Instance.ConfirmAnLockCharacter(tempPage,tempNum))
		{
			GameManager.Instance.AnLockCharacter(tempPage,tempNum,false);
			myCoin.text = GameManager.Instance.myCoin.ToString();
			PageChange();
			HideConfirm();
		}
		else
		{
			confirmLabel.text = "エンが足りません！";
			confirmFace.spriteName = "face2";
			confirmBtns.SetActive(false);
			FailedBtn.SetActive(true);
		}
	}
	/// <summary>
	/// Puts back the default prompt, face and buttons that the shortage state replaced, then
	/// returns to the choice panel.
	/// </summary>
	public void OnAnLockFailedConfirm()
	{
		confirmLabel.text = "このキャラクターを解放しますか？";
		confirmFace.spriteName = "face1";
		confirmBtns.SetActive(true);
		FailedBtn.SetActive(false);
		choiceP.SetActive(true);
		confirmP.SetActive(false);
	}
	private void Start()
	{
		mType = GameManager.Instance.cMainType;
		mainNum = GameManager.Instance.cMain;
		sType = GameManager.Instance.cSubType;
		subNum = GameManager.Instance.cSub;

		tempPage = mType;//とりあえず敵 敵のタイプからスタート


		// Passing false greys out the buttons of the saved picks.
		OnChangeMain(mainNum,mType,false);
		OnChangeSub(subNum,sType,false);

		OnMain();

		PageChange();
	}
	private void OnEnable()
	{
		myCoin.text = GameManager.Instance.myCoin.ToString();
	}
	public void OnMain()
	{
		if(tempPage == pageMax)return;

		mainFlag = true;
		mainBtn.isEnabled = false;
		subBtn.isEnabled = true;
		mainTagSP.spriteName = "cselect1_on";
		subTagSP.spriteName = "cselect2_off";

		mainBSP.MakePixelPerfect();
		subBSP.MakePixelPerfect();

		//自身選択の場合はサブを戻す
		selectBtns[subNum].isEnabled = true;
		selectMark.position = selectBtns[mainNum].transform.position;

		// The main's button is greyed and marked only on the main's own page mType; on other pages
		// the same index belongs to another character.
		if(tempPage == mType)
		{
			//選択不可能なら
			selectBtns[mainNum].isEnabled = false;
			selectMark.gameObject.SetActive(true);
			mainSelect.gameObject.SetActive(true);
			mainSelect.position = selectBtns[mainNum].transform.position;
		}
		else
		{
			selectMark.gameObject.SetActive(false);
			mainSelect.gameObject.SetActive(false);
		}



	}

	public void OnSub()
	{
		if(tempPage == pageMax)return;
		mainFlag = false;
		mainBtn.isEnabled = true;
		subBtn.isEnabled = false;
		mainTagSP.spriteName = "cselect1_off";
		subTagSP.spriteName = "cselect2_on";
		
		mainBSP.MakePixelPerfect();
		subBSP.MakePixelPerfect();

		selectBtns[mainNum].isEnabled = true;
		selectMark.position = selectBtns[subNum].transform.position;


		// The sub's button is greyed and marked only on the sub's own page sType.
		if(tempPage == sType)
		{
			selectBtns[subNum].isEnabled = false;
			selectMark.gameObject.SetActive(true);
			subSelect.gameObject.SetActive(true);
			subSelect.position = selectBtns[subNum].transform.position;
		}
		else
		{
			selectMark.gameObject.SetActive(false);
			subSelect.gameObject.SetActive(false);
		}
		
	}

	public void OnLeft()
	{
		tempPage --;
		PageChange();
	}

	public void OnRight()
	{
		tempPage ++;
		PageChange();
	}

	/// <summary>
	/// Page counter is 1-based: tempPage 0 with pageMax 3 reads 1/4.
	/// </summary>
	private void PageChange()
	{
		nowPage.text = string.Format("{0}/{1}",tempPage+1, pageMax+1);

		if(tempPage == pageMax)
		{
			//最後のページなら
			selectMark.gameObject.SetActive(false);
			// On the placeholder page every slot is darkened and its cost frame hidden.
			for(int i = 0;i < charaAtlas.Length;i ++)
			{
				comingSoon.SetActive(true);
				
				valueFrame[i].alpha = 0;
				charaSPs[i].color = Color.black;
				charaBackSPs[i].color = Color.gray;
				charaFaceSPs[i].color = Color.gray;
			}

		}
		else
		{
			//最後のページでないなら
			comingSoon.SetActive(false);
			for(int i = 0;i < charaAtlas.Length;i ++)
			{
				charaAtlas[i].replacement = GameManager.Instance.play.getAtlas(tempPage,i);
				charaSPs[i].MakePixelPerfect();
				
				selectMark.gameObject.SetActive(tempPage == mType);
				if(mainFlag)
				{
					selectBtns[mainNum].isEnabled = tempPage != mType;
				}
				else
				{
					selectBtns[subNum].isEnabled = tempPage != sType;
				}
				
				// Unlocked slots show full colour with no cost frame; locked ones are greyed and
				// show their cost from anLockValues.
				if(GameManager.Instance.anLockFlags[tempPage].flags[i])
				{
					valueFrame[i].alpha = 0;
					charaSPs[i].color = Color.white;
					charaFaceSPs[i].color = Color.white;
					charaBackSPs[i].color = Color.white;
				}
				else
				{
					valueFrame[i].alpha = 1;
					charaValue[i].text = GameManager.Instance.anLockValues[tempPage].values[i].ToString();
					charaSPs[i].color = Color.gray;
					charaFaceSPs[i].color = Color.gray;
					charaBackSPs[i].color = Color.gray;
				}
			}
		}

		mainSelect.gameObject.SetActive(mType == tempPage);
		subSelect.gameObject.SetActive(sType == tempPage);

		// Arrows are disabled at each end, which keeps OnLeft and OnRight from moving tempPage
		// below 0 or above pageMax.
		if(tempPage == 0)
		{
			LB.isEnabled = false;
			RB.isEnabled = true;
		}
		else if(tempPage == pageMax)
		{
			LB.isEnabled = true;
			RB.isEnabled = false;
		}
		else
		{
			RB.isEnabled = true;
			LB.isEnabled = true;
		}
	}

	public void OnSelect()
	{
		if(tempPage == pageMax)return;


		// Button names must be integer slot indexes, or int.Parse throws.
		int num = int.Parse(UIButton.current.name);



		if(!GameManager.Instance.anLockFlags[tempPage].flags[num])
		{
			//まだ解放してないキャラ

			tempNum = num;

			ShowConfirm();
			return;
		}


		if(mainFlag)
		{
			//敵選択の場合は自分を戻す
			selectBtns[mainNum].isEnabled = true;
			// Swap: the sub takes over the main's old slot and page before OnChangeMain overwrites
			// mainNum and mType; reversing these calls would hand the sub the new values.
			if(num == subNum)OnChangeSub(mainNum,mType,true);
			
			OnChangeMain(num,tempPage,false);
		}
		else
		{
			//自身選択の場合は敵を戻す
			selectBtns[subNum].isEnabled = true;
			// Same swap for the sub: the main takes the sub's old slot and page first.
			if(num == mainNum)OnChangeMain(subNum,sType,true);
			
			
			OnChangeSub(num,tempPage,false);
		}

	}

	/// <summary>
	/// Records the pick, tells the play manager, and moves the main marker and select mark to the
	/// slot; the marker shows only when the pick's page is on view, and isEnabled decides whether
	/// the slot's button stays clickable.
	/// </summary>
	private void OnChangeMain(int num,int type,bool isEnabled)
	{
		mainNum = num;
		mType = type;
		
		GameManager.Instance.play.ChangeMainCharacter(type,num);
		
		mainSP.MakePixelPerfect();
		
		selectBtns[num].isEnabled = isEnabled;
		mainSelect.gameObject.SetActive(tempPage == type);
		mainSelect.position = selectBtns[num].transform.position;
		
		selectMark.gameObject.SetActive(true);
		selectMark.position = selectBtns[num].transform.position;
	}

	/// <summary>
	/// Mirror of OnChangeMain for the sub pick.
	/// </summary>
	private void OnChangeSub(int num,int type,bool isEnabled)
	{
		subNum = num;
		sType = type;
		
		GameManager.Instance.play.ChangeSubCharacter(type,num);
		
		subSP.MakePixelPerfect();
		
		selectBtns[num].isEnabled = isEnabled;
		subSelect.gameObject.SetActive(tempPage == type);
		subSelect.position = selectBtns[num].transform.position;
		
		selectMark.gameObject.SetActive(true);
		selectMark.position = selectBtns[num].transform.position;
	}

	/// <summary>
	/// Starts the game with both picks, then resets the screen to page 0 with both buttons
	/// clickable.
	/// </summary>
	public void OnStart()
	{
		GameManager.Instance.GameStart(mType,sType,mainNum,subNum);

		selectBtns[mainNum].isEnabled = true;
		selectBtns[subNum].isEnabled = true;
		tempPage = 0;
		PageChange();
	}
}
