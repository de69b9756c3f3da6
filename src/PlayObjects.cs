/*
 * Builds the endless course from a fixed ring of FloorEdit pieces. Each time the EndLine reports a
 * floor, the next piece in the ring moves ahead, and it may receive pooled coins, enemies, a flyer
 * or a fever item. FloorCount is the next free tile column, so it gives both the placement x (100
 * per tile) and the difficulty. Enabling resets the player and rebuilds the ring, and disabling
 * hides the spawned objects. Fever mode jumps FloorCount ahead and rebuilds every piece.
 */
using UnityEngine;
using System.Collections;

public class PlayObjects : MonoBehaviour {
	//必要変数の宣言
	[SerializeField]
	private Vector2 createPosi,fixPosi;	
	[SerializeField]
	private int FloorNumberMax,FloorNumber,FloorCount,HoleCount;
	[SerializeField]
	private FloorEdit[] fEdit;

	[SerializeField]
	private Transform items,enemys,fever;
	[SerializeField]
	private GameObject fly,feverItem;
	[SerializeField]
	private FeverCharacter feverChara;

	[SerializeField]
	private Pool itPool;
	[SerializeField]
	private Pool[] enPool;

	[SerializeField]
	private ItemArray itArray;
	[SerializeField] 
	private EnemyArray enArray;
	[SerializeField]
	private float[] PosiY,EnemyPosiY,FlyPosiY;

	/// <summary>
	/// Set after a long floor got coins. If the next floor is also long, it gets an arc of coins
	/// over the gap in front of it.
	/// </summary>
	[SerializeField]
	private bool holeFlag = false;
	[SerializeField]
	private bool feverFlag = false;
	/// <summary>
	/// Set when a floor of 8 or more tiles gets enemies. The next hard floor then uses a 2-tile
	/// gap.
	/// </summary>
	[SerializeField]
	private bool longFlag = false;
	[SerializeField]
	private bool ableFlag = false;

	[SerializeField]
	private float feverX = 0f;

	public void OnEnable(){
		Debug.Log("MoveObjects : OnEnable");
		ableFlag = true;
		StartCoroutine(InitSetting());
	}
	public void OnDisable(){
		// Cleanup runs only once per enable.
		if(!ableFlag)return;
		ableFlag = false;

		Debug.Log("MoveObjects : OnDisable");

		//全てのオブジェクトを非表示にし、プールに戻す
		foreach(Transform tr in items){
			tr.gameObject.SetActive(false);
		}
		foreach(Transform tr in enemys){
			tr.gameObject.SetActive(false);
		}
		// Floors are re-activated rather than hidden, so they are ready for the next InitSetting.
		foreach(FloorEdit f in fEdit){
			f.gameObject.SetActive(true);
		}

		fly.SetActive(false);
		fever.gameObject.SetActive(false);

		CancelInvoke();
	}

	/// <summary>
	/// Sets up pools from the first child of items and the first two children of enemys, asking for
	/// 120 and 20 objects to be prepared. enPool needs at least two slots.
	/// </summary>
	void Start(){
		//プールの取得
		itPool = Pool.GetObjectPool(items.GetChild(0).gameObject);
		itPool.parent = items;
		itPool.CreatePrepareCount(120);
		
		enPool[0] = Pool.GetObjectPool(enemys.GetChild(0).gameObject);
		enPool[0].parent = enemys;
		enPool[0].CreatePrepareCount(20);
		enPool[1] = Pool.GetObjectPool(enemys.GetChild(1).gameObject);
		enPool[1].parent = enemys;
		enPool[1].CreatePrepareCount(20);
	}
		
	private IEnumerator InitSetting(){
		longFlag = false;

		HoleCount = 0;

		FloorNumber = 0;
		// Piece 0 spans 26 tiles from x -600 and ends at 2000, so column 20 is the first free tile
		// after it.
		FloorCount = 20;

		//長い床を初手に用意
		fEdit[0].ReSet(FloorCount+6,-600f,0f);

		//マイキャラの配置
		GameManager.Instance.play.movesTransform.localPositionX(0);
		GameManager.Instance.play.mainTrans.localPositionXY(40,-115);
		GameManager.Instance.play.subTrans.localPositionXY(-40,-115);

		yield return new WaitForEndOfFrame();
		//残りの床を構築
		for(int i = 1;i<FloorNumberMax;i++){
			AllocationFloor(i);
		}
		yield break;
	}
	//端の処理
	public void Respawn(){
		// Recycles in ring order; with FloorNumberMax 5 the order is 0,1,2,3,4,0,…
		AllocationFloor(FloorNumber);
		FloorNumber++;
		if(FloorNumber==FloorNumberMax)FloorNumber = 0;
	}
	//処理分岐
	private void AllocationFloor(int number){
		// Difficulty rises with distance: below column 300 is easy, below 600 is normal, beyond
		// that is hard.
		if(FloorCount<300){
			EasyFloor(number);
		}else if(FloorCount<600){
			NormalFloor(number);
		}else{
			HardFloor(number);
		}
	}
	//作成処理
	private void EasyFloor(int number){
		int holeSize = 0;
		// Adds one 2-tile hole per 50 columns. At FloorCount 120, 120/50 is 2, so at most two
		// holes exist by then. Otherwise floors join with no gap.
		if(FloorCount/50>HoleCount){
			HoleCount++;
			holeSize = 2;
		}else{
			holeFlag = false;
		}
		
		FloorCount+=holeSize;
		// x is the new piece's left edge.
		float x = FloorCount*100;
		float y = PosiY[0];
		// Integer Random.Range excludes the maximum, so this gives 3 to 9 tiles.
		int floorSize = Random.Range(3,10);
		
		fEdit[number].ReSet(floorSize,x,y);
		CreatePlayObj(x,y,holeSize,floorSize);
		
		FloorCount+=floorSize;
	}
		
	private void NormalFloor(int number){
		int holeSize = 2;
		if(longFlag){
			longFlag = false;
		}
		
		FloorCount+=holeSize;
		float x = FloorCount*100;
		// Picks one of the first two heights.
		float y = PosiY[Random.Range(0,2)];
		
		int floorSize = Random.Range(2,10);
		
		fEdit[number].ReSet(floorSize,x,y);
		CreatePlayObj(x,y,holeSize,floorSize);

		FloorCount+=floorSize;
	}
		
	private void HardFloor(int number){
		int holeSize = 0;
		if(longFlag){
			holeSize = 2;
			longFlag = false;
		}else{
			// Picks a gap of 2 or 3 tiles.
			holeSize = Random.Range(2,4);
		}
		
		FloorCount+=holeSize;
		float x = FloorCount*100;
		float y = PosiY[Random.Range(0,3)];
		int floorSize = Random.Range(2,10); 
		
		fEdit[number].ReSet(floorSize,x,y);
		CreatePlayObj(x,y,holeSize,floorSize);
		
		FloorCount+=floorSize;
	}
	//床が生成されたとき
	private void CreatePlayObj(float x,float y,int holeSize,int floorSize){
		//穴items
		if(holeFlag&&floorSize>=7){
			// Centre of the gap, half a gap back from the left edge at 50 per tile. For example, x
			// 3000 with gap 2 gives 2900.
			createPosi.x = x-holeSize*50;
			createPosi.y = y;
			foreach(Vector2 v2 in itArray.getHoleArray()){
				itPool.setLPActive(v2+fixPosi+createPosi);
			}
		}

		// Centre of the floor. For example, 5 tiles at x 3000 gives 3500.
		createPosi.x = x+floorSize*50;
		createPosi.y = y;

		//床items
		if(Random.Range(0,6)!=2){
			Vector2[] itS = null;
			if(floorSize<7){
				holeFlag = false;
				itS = itArray.getShortArray();
			}else{
				holeFlag = true;
				itS = itArray.getLongArray();
			}
			foreach(Vector2 v2 in itS){
				itPool.setLPActive(v2+fixPosi+createPosi);
			}
		}

		//床enemys
		int r = Random.Range(0,3);
		// r is 0 to 2, and 2 skips enemies. Otherwise r selects both the enemy pool and its
		// height.
		if(r>1)return;
		if(floorSize<4){
			// Floors of 2 or 3 tiles get a fever item (1 in 5) or a flyer instead. This happens
			// only past column 250 and outside fever, and an object already active is not moved.
			if(FloorCount<250||feverFlag)return;
			if(Random.Range(0,5)==2){
				if(feverItem.activeSelf)return;
				feverItem.SetActive(true);
				feverItem.transform.localPositionXY(createPosi.x,createPosi.y+165);
			}else{
				if(fly.activeSelf)return;
				fly.SetActive(true);
				fly.transform.localPositionXY(800,FlyPosiY[r]);
			}
		}else if(floorSize<6){
			foreach(float f in enArray.getShortArray())
				enPool[r].setLPActive(createPosi.x+f,createPosi.y+EnemyPosiY[r]);
		}else if(floorSize<8){
			foreach(float f in enArray.getMiddleArray())
				enPool[r].setLPActive(createPosi.x+f,createPosi.y+EnemyPosiY[r]);
		}else{
			longFlag = true;
			foreach(float f in enArray.getLongArray())
				enPool[r].setLPActive(createPosi.x+f,createPosi.y+EnemyPosiY[r]);
		}
	}
	//フィーバー処理開始
	public void FeverModeStart(){
		Debug.Log("Fever Start");
		feverFlag = true;  

		//プレイキャラの位置から遠いとこで作成
		int x = Mathf.Abs(Mathf.CeilToInt(GameManager.Instance.play.movesTransform.localPosition.x/100f))-6;
		fever.localPositionX(x*100);
		fever.gameObject.SetActive(true);

		feverX = fever.localPosition.x+10*100;

		// Floors restart 75 columns past that point, beginning again with piece 0.
		FloorCount = x+75;
		FloorNumber = 0;
		StartCoroutine("FeverReset");
	}
	//フィーバー時のリセット処理
	IEnumerator FeverReset(){
		Debug.Log("FeverReset : Start");
		foreach(Transform tr in enemys)
			tr.gameObject.SetActive(false);
		foreach(Transform tr in items)
			tr.gameObject.SetActive(false);
		fly.SetActive(false);

		//床の生成
		for(int i=0;i<fEdit.Length;i++){
			Respawn();
		}
		
		yield return new WaitForEndOfFrame();

		feverChara.gameObject.SetActive(true);
	}
	//フィーバー時の終了
	public void FeverModeEnd(){
		Debug.Log("MoveObject : FeverModeEnd");
		feverFlag = false;    
		// FeverEnd is only sent while the fever character is active.
		if(feverChara.gameObject.activeSelf){   
			feverChara.FeverEnd();
		}  
	}
}
