/*
 * Sizes a floor piece as count tiles of constWidth each. The sprite width, the collider size and
 * offset, the end-collider offset and the right cap all follow that width. ReSet applies a count
 * and position from code, and Update reapplies the size in the editor when count changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FloorEdit : MonoBehaviour {
	[SerializeField]
	private Transform center,left,right;
	[SerializeField]
	private UISprite sprite;
	[SerializeField]
	private BoxCollider2D box,end;
	[SerializeField] 
	private int preCount;
	[SerializeField]
	[Range(1,100)]
	private int count = 1;
	[SerializeField]
	private float constWidth = 100f,setWidth;
	
	[SerializeField]
	private Vector2 BoxSize,BoxOff,EndOff;
	
	public void ReSet(int size,float x,float y){
		count = size;
		transform.localPositionXY(x,y);
		SetSize();
	}
	// Resizes when count is changed in the editor.
	void Update(){
		if(preCount != count){
			preCount = count;
			SetSize();
		}
	}
	private void SetSize(){
		// For example, count 5 gives a width of 500. That centres the box at 250 and puts the end
		// offset and the right cap at 500.
		setWidth = constWidth*count;
		sprite.width = (int)setWidth;
		
		BoxSize.x = setWidth;
		BoxOff.x = setWidth/2f;
		EndOff.x = setWidth;
		
		box.size = BoxSize;
		box.offset = BoxOff;
		
		end.offset = EndOff;
		right.localPositionX(setWidth);
	}
}
