/*
 * Enemy subclass that only adds a rigidbody and move and jump vectors.
 */
using UnityEngine;

public class JumpMoveEnemy : Enemy
{
	[SerializeField] Rigidbody2D rigid2d;

	[SerializeField] Vector2 moveSpeed;
	[SerializeField] Vector2 jumpPower;
}
