/*
 * Holds enemy placement arrays set in the inspector and hands them out by group: Start sorts them
 * into short, middle and long groups, and the getters return null if called before Start runs.
 */
using UnityEngine;

public class EnemyArray : MonoBehaviour
{
	//敵の配置を配列で保存できるギミック

	[SerializeField] float spriteWidth;
	[SerializeField] float spriteHeight;

	[SerializeField,Range(1,10)] int check;
	[Range(1,10)] [SerializeField] int tempCheck;
	
	[Range(1,10)] [SerializeField] int selectEnemy;

	//配列のみで配置を構成する
	[SerializeField] int countX;
	[SerializeField] float spaceX;
	[SerializeField] GameObject objParent;

	[SerializeField] UISprite[] enemySps;
	
	//ちなみに配列の順番を意識すると近いものから遠いものになっている

	[SerializeField] float[] arrays_1;//1
	[SerializeField] float[] arrays_2_180;//2
	[SerializeField] float[] arrays_3_140;//3
	[SerializeField] float[] arrays_4_160;//4
	private float[][] shortArrays = new float[1][];
	private float[][] middleArrays = new float[2][];
	private float[][] longArrays = new float[1][];

	private void Start()
	{
		//短い配列
		shortArrays[0] = arrays_1;
		//間の配列
		middleArrays[0] = arrays_2_180;
		middleArrays[1] = arrays_3_140;
		//長い配列
		longArrays[0] = arrays_4_160;
	}

	public float[] getShortArray()
	{
		return shortArrays[0];
	}

	public float[] getMiddleArray()
	{
		// Random.Range with int bounds excludes the upper one, so this picks index 0 or 1, one of
		// the two middle arrays.
		return middleArrays[Random.Range(0,2)];
	}

	public float[] getLongArray()
	{
		return longArrays[0];
	}
}
