/*
 * Holds camera-follow settings that are serialized only; no code here reads or writes these
 * fields.
 */
using UnityEngine;

public class CameraControll : MonoBehaviour {
	[SerializeField]
	private Transform Player;
	[SerializeField]
	private Transform myTrans;
	[SerializeField]
	private float fixY;
	[SerializeField]
	private float playerY;
	[SerializeField]
	private bool flag = false;


}
