/*
 * Moves a transform up and back on a timer. Every 0.05 s MoveNormal adds moveSpeed until y rises
 * above -100, then MoveTurn subtracts it until y falls below -1000. num stores the active phase,
 * so re-enabling resumes that phase.
 */
using UnityEngine;

public class MoveSprite : MonoBehaviour {
	[SerializeField]
	private Vector2 moveSpeed;
	[SerializeField]
	private Transform myTrans;
	[SerializeField]
	private int num = 0;
	[SerializeField]
	private string[] method = new string[2]{"MoveNormal","MoveTurn"};
	
	void OnEnable(){
		InvokeRepeating(method[num],0.1f,0.05f);
	}
	void OnDisable(){
		CancelInvoke();
	}
	
	void MoveNormal(){
		myTrans.addLocalPositionXY(moveSpeed);
		if(myTrans.localPosition.y>-100){
			num = 1;
			CancelInvoke("MoveNormal");
			InvokeRepeating("MoveTurn",0.1f,0.05f);
		}
	}
	void MoveTurn(){
		myTrans.addLocalPositionXY(-moveSpeed);
		
		if(myTrans.localPosition.y<-1000){
			num = 0;
			CancelInvoke("MoveTurn");
			InvokeRepeating("MoveNormal",0.1f,0.05f);
		}
	}
}
