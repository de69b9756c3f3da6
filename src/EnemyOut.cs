/*
 * Whenever enabled, waits frame by frame until the Animation stops playing, then deactivates the
 * object.
 */
using UnityEngine;
using System.Collections;

public class EnemyOut : MonoBehaviour
{
	[SerializeField] Animation anime;
	
	private void OnEnable()
	{
		StartCoroutine(AnimationCheck());
	}
	
	private IEnumerator AnimationCheck()
	{
		// アニメーションが再生中であれば、ループ
		while (anime.isPlaying)
		{
			yield return 0;
		}

		gameObject.SetActive(false);
	}
}
