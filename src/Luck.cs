/*
 * Start samples Choose totalCount times and logs each outcome's share in percent; countDatas needs
 * one slot per weight.
 */
using UnityEngine;

public class Luck : MonoBehaviour
{
	[SerializeField] string[] lucks;
	[SerializeField] float[] percents;
	[SerializeField] int totalCount;
	[SerializeField] int[] countDatas;

	private void Start()
	{
		for(int i = 0;i < totalCount;i ++)
		{
			countDatas[Choose(percents)] += 1;
		}

		for(int i = 0;i < lucks.Length;i ++)
		{
			Debug.Log(string.Format("{0} : 出現確率 : {1}%",lucks[i],(float)countDatas[i]/totalCount * 100));
		}
	}
	
	/// <summary>
	/// Weights 1 and 3 total 4; a point of 2.5 skips index 0, becomes 1.5 and returns 1.
	/// </summary>
	public int Choose(float[] probs)
	{
		
		float total = 0;
		
		foreach (float elem in probs) {
			total += elem;
		}
		
		float randomPoint = Random.value * total;
		
		for (int i= 0; i < probs.Length; i++) {
			
			if (randomPoint < probs[i]) {
				return i;
			}
			else {
				randomPoint -= probs[i];
			}
		}
		
		return probs.Length - 1;
		
	}
}
