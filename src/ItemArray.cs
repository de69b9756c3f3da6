/*
 * Collects item placement patterns from the inspector into short, long and hole groups during
 * Awake and returns a random short or long pattern, or the single hole pattern, on request.
 */
using UnityEngine;

public class ItemArray : MonoBehaviour
{
	//アイテムの配置を配列で保存できるギミック

	[SerializeField] float spriteWidth;
	[SerializeField] float spriteHeight;

	[SerializeField,Range(1,10)] int countX,countY;

	[Range(1,10)] [SerializeField] int tempX,tempY;

	[SerializeField] int shortMax;
	[SerializeField] int longMax;

	//配列のみで配置を構成する
	[SerializeField] float spaceX;
	[SerializeField] float spaceY;
	[SerializeField] GameObject objParent;
	[SerializeField] GameObject createObj;

	[SerializeField] Vector2[] arrays_3_1,arrays_3_2,arrays_3_3_a,arrays_3_3_b,arrays_3_3_c;
	[SerializeField] Vector2[] arrays_5_1,arrays_5_2,arrays_5_3;
	[SerializeField] Vector2[] arrays_8_1,arrays_8_2_a,arrays_8_2_b,arrays_8_2_c,arrays_8_2_d,arrays_8_3_a,arrays_8_3_b;
	[SerializeField] Vector2[] arrays_j,arrays_5_4,arrays_5_5;

	private Vector2[][] shortArrays = new Vector2[8][];
	private Vector2[][] longArrays = new Vector2[7][];
	private Vector2[][] spArrays = new Vector2[2][];
	private Vector2[] holeArrays = new Vector2[1];

	/// <summary>
	/// FloorSetting fills only the first five short and first three long slots, so these counts
	/// keep the random picks among filled slots, replacing any inspector values.
	/// </summary>
	private void Awake()
	{
		FloorSetting();
		shortMax = 5;
		longMax = 3;
	}

	private void FloorSetting()
	{
		//短い配列
		shortArrays[0] = arrays_3_1;
		shortArrays[1] = arrays_3_2;
		shortArrays[2] = arrays_3_3_a;
		shortArrays[3] = arrays_3_3_b;
		shortArrays[4] = arrays_3_3_c;

		//長い配列
		longArrays[0] = arrays_8_1;
		longArrays[1] = arrays_8_2_c;
		longArrays[2] = arrays_8_2_d;

		//穴配列
		holeArrays = arrays_j;

	}

	public Vector2[] getShortArray()
	{
		// The int overload of Random.Range excludes its upper bound: with shortMax 5 the index is
		// 0 to 4.
		return shortArrays[Random.Range(0,shortMax)];
	}

	public Vector2[] getLongArray()
	{
		return longArrays[Random.Range(0,longMax)];
	}
	
	public Vector2[] getHoleArray()
	{
		return holeArrays;
	}
}
