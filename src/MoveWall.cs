/*
 * Moves a rigidbody back and forth along world z around its starting position, using a sine of
 * time; with range 2 and speed 1 it swings 2 units each way, a full cycle taking about 6.28
 * seconds.
 */
using UnityEngine;

public class MoveWall : MonoBehaviour {

	public float range = 2.0f;
	public float speed = 1.0f;
	private Vector3 origin = new Vector3( 0, 0, 0 );

	void Awake()
	{
		origin = transform.position;
	}
	
	void Update ()
	{	

		Vector3 movePos = new Vector3( 0, 0 ,Mathf.Sin( Time.time * speed ) * range );
		rigidbody.MovePosition( origin + movePos );

	}
}
