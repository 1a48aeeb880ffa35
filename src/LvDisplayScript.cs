/*
 * Shows the player's level with two digit objects, filling both with 10 at start and rewriting
 * them in Update only when MyStatus.myLv changes.
 */
using UnityEngine;

public class LvDisplayScript : MonoBehaviour {

	private MyStatus myStatus;

	public Transform[] nums = new Transform[2]; 
	private NumSetting[] numObjects = new NumSetting[2];
	private int prevLv;

	void Start ()
	{
		myStatus = (MyStatus)FindObjectOfType( typeof(MyStatus) );

		prevLv = myStatus.myLv;

		for ( int i=0; i < numObjects.Length; i++ ) {
			numObjects[i] = nums[i].GetComponent( "NumSetting" ) as NumSetting;
			numObjects[i].SetNum( 10 );
		}
	
		SetNum( prevLv );

	}
	
	void Update ()
	{
		if ( myStatus.myLv != prevLv ) {
			SetNum( myStatus.myLv );
			prevLv = myStatus.myLv;
		}
	}

	/// <summary>
	/// Slot 1 is reset first so a one-digit level leaves it at 10: 7 writes 7 and 10, 42 writes 4
	/// and 2, and 123 writes 1 and 2 because the loop stops after two digits.
	/// </summary>
	void SetNum( int num )
	{
		string str = num.ToString();

		numObjects[1].SetNum( 10 );			//空白

		for ( int i=0; i< str.Length; i++ ) {
			if ( i > 1 )	break;

			numObjects[i].SetNum( int.Parse( str.Substring( i, 1 ) ) );
		}

	}
}
