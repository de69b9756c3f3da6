/*
 * Runs the player's jump, landing, damage and invincibility states, driving one Rigidbody2D and
 * two parallel sprite sets, main and sub. jumpCount limits play to two jumps per landing, and a
 * collision resets it. Triggers send stomped enemies, damage and game over to GameManager's play
 * object. Damage freezes the body until OnDamageAfter restores it and starts a five-second
 * blinking invincibility, which Oninvincible ends. OnInit returns every state to the start.
 */
using UnityEngine;

public class MainCharacter : MonoBehaviour {
	[SerializeField]
	private Rigidbody2D myRigid2d;
	[SerializeField]
	private BoxCollider2D myCollider;
	[SerializeField]
	private UISprite mySP;
	[SerializeField]
	private UISprite subSP;
	[SerializeField]
	private UISprite myFace;
	[SerializeField]
	private UISprite mySmokeSP;
	[SerializeField]
	private UISprite subSmokeSP;
	[SerializeField]
	private UISpriteAnimation mySPA;
	[SerializeField]
	private UISpriteAnimation subSPA;
	[SerializeField]
	private TweenAlpha tweenA;
	[SerializeField]
	public int jumpCount = 0;
	[SerializeField]
	private Vector2 jumpPower;
	[SerializeField]
	private Vector2 jumpPowerH;
	[SerializeField]
	private bool damageFlag = false;

	void Start(){
		// The stomp bounce is 80% of jumpPower, so (0,500) becomes (0,400).
		jumpPowerH = jumpPower/1.25f;
	}
	public void OnJump(){

		// A third press is ignored. OnDamage also sets 2, which blocks jumping while the player is
		// hit.
		if(jumpCount>=2)return;

		GameManager.Instance.JumpSE();

		jumpCount++;

		myRigid2d.velocity = jumpPower;
		// Only the first jump hides the smoke and switches to the jump sprite; a double jump keeps
		// them.
		if(jumpCount==1){
			mySmokeSP.enabled = false;
			subSmokeSP.enabled = false;
			mySPA.enabled = false;
			subSPA.enabled = false;
			mySP.spriteName = "jump";
			subSP.spriteName = "jump";
		}
	}
	void OnJumpH(){
		// A stomp counts as the first jump, so one more jump is allowed after it.
		jumpCount = 1;
		myRigid2d.velocity = jumpPowerH;
		if(mySmokeSP.enabled){
			mySmokeSP.enabled = false;
			subSmokeSP.enabled = false;
			mySPA.enabled = false;
			subSPA.enabled = false;
			mySP.spriteName = "jump";
			subSP.spriteName = "jump";
		}
	}


	void OnLand(){
		// Repeated collisions while grounded return here, so the animations are not re-enabled
		// again.
		if(jumpCount==0)return;
		jumpCount = 0;

		mySmokeSP.enabled = true;
		subSmokeSP.enabled = true;
		mySPA.enabled = true;
		subSPA.enabled = true;

	}

	//***当たり判定***//
	void OnCollisionEnter2D (Collision2D c){
		OnLand();
	}

	void OnTriggerEnter2D (Collider2D c){

		switch(c.tag){
		case "Item":
			break;
		case "Damage":
			// damageFlag stays set through the invincibility window, so further hits are ignored
			// until Oninvincible clears it.
			if(damageFlag==true)return;
			damageFlag = true;
			OnDamage();
			GameManager.Instance.play.OnDamage((c.transform.position+transform.position)/2f);
			break;
		case "Enemy":
			OnJumpH();
			GameManager.Instance.play.addEnemy();
			GameManager.Instance.play.OnDamageEffect((c.transform.position+transform.position)/2f);
			break;
		case "GameOver":
			OnDamage();
			GameManager.Instance.play.GameOver();
			break;
		}  
	}

	void OnDamage(){
		// The value 2 blocks OnJump. A kinematic body with its collider off takes no physics until
		// OnDamageAfter.
		jumpCount = 2;
		mySPA.enabled = false;
		subSPA.enabled = false;
		mySmokeSP.enabled = false;
		subSmokeSP.enabled = false;
		myFace.spriteName = "face2";

		myRigid2d.velocity = Vector2.zero;
		myRigid2d.isKinematic = true;
		myCollider.enabled = false;
	}
	public void OnDamageAfter(){
		// Leaves one jump available while recovering in mid-air.
		jumpCount = 1;
		mySPA.enabled = true;
		subSPA.enabled = true;
		mySmokeSP.enabled = true;
		subSmokeSP.enabled = true;
		myFace.spriteName = "face1";

		myRigid2d.isKinematic = false;
		myCollider.enabled = true;

		tweenA.enabled = true;
		Invoke("Oninvincible",5.0f);
	}
	//無敵解除
	void Oninvincible(){
		damageFlag = false;
		tweenA.enabled = false;
		mySP.alpha = 1f;

	}
	public void OnInit(){	
		damageFlag = false;
		tweenA.enabled = false;

		mySmokeSP.enabled = true;
		subSmokeSP.enabled = true;

		mySP.alpha = 1;
		CancelInvoke("Oninvincible");

		jumpCount = 0;
		myFace.spriteName = "face1";

		myRigid2d.isKinematic = false;
		myCollider.enabled = true;
	}
	public void SPAnimation(bool onoff){
		mySPA.enabled = onoff;
		subSPA.enabled = onoff;
	}
}
