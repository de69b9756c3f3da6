/*
 * Measures in real seconds how long TestCount sprite-name changes take and logs the result. The
 * names cycle 10–19 then 0–9. The other methods are empty.
 */
using UnityEngine;

public class Test: MonoBehaviour {
	public int TestCount = 0;
	public float TestSpeed1 = 0;
	public float TestSpeed2 = 0;
	public float TestSpeed3 = 0;
	public float TestSpeed4 = 0;

	[SerializeField]
	private UISprite TestSP;

	void Start() {
		TestSpeed1 = Time.realtimeSinceStartup;

		for(int i = 0;i<TestCount;i++){
			TestSP.spriteName = Mathf.Repeat(i+10,20).ToString();
		}
		TestSpeed1 = Time.realtimeSinceStartup - TestSpeed1;

		Debug.Log("TestLabel2    "+TestSpeed1);
	}

	private void Vector2Test(){

	}

	private void SwitchIF1(){
	}
	private void SwitchIF2(){
	}

}
