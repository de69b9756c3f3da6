/*
 * Pickup base: getItem shows the effect sprite, and Invoke calls hideEffect 0.2 seconds later to
 * hide the object and restore the item sprite for reuse.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	[SerializeField] UISprite mySprite;
	
	[SerializeField] string itemName;
	[SerializeField] string effectName;
	
	protected void getItem()
	{
		//アイテムゲットのエフェクトを表示
		mySprite.spriteName = effectName;
		mySprite.MakePixelPerfect();
		
		//0.2秒後 非表示にしてアイテム名に戻しておく
		Invoke("hideEffect",0.2f);
	}
	
	private void hideEffect()
	{
		gameObject.SetActive(false);
		
		mySprite.spriteName = itemName;
		mySprite.MakePixelPerfect();
	}
}
