/*
 * Animates a level-up effect in two iTween moves and then removes it. Start places the object away
 * from the point (defX, defY), startTween glides it to that point over 2 seconds, and its
 * completion callback startComplete runs endTween. That tween waits 2 seconds, carries the object
 * the same distance past the point on the opposite side, and its callback endComplete destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

public class LvUpEffectScript : MonoBehaviour {

	private Hashtable startTween = new Hashtable();
	private Hashtable endTween = new Hashtable();

	private int defX;
	private int defY = 20;
	private int distX =70;
	private int distY = 30;
	private float delay = 2;

	private int type;

	void Start ()
	{
		startTween.Add( "y", defY );
		startTween.Add( "x", defX );
		startTween.Add( "time", 2 );
		startTween.Add( "islocal", true );
		startTween.Add( "oncomplete", "startComplete" );
		startTween.Add( "onCompleteTarget", this.gameObject );

		// Random.Range with int bounds returns 0, 1 or 2, so the effect enters from above, from
		// below or from the right.
		type = Random.Range(0,3);
		switch( type ) {
		case 0 :
			// With defX 0, case 0 starts at (0, 50), settles at y 20, then leaves down to y -10.
			this.transform.position = new Vector3( defX, defY+distY, transform.position.z );
			endTween.Add( "y", defY-distY );
			endTween.Add( "time", 2 );
			endTween.Add( "delay", delay );
			endTween.Add( "islocal", false );
			endTween.Add( "oncomplete", "endComplete" );
			endTween.Add( "onCompleteTarget", this.gameObject );
			break;
		case 1 :
			this.transform.position = new Vector3( defX, defY-distY, transform.position.z );
			endTween.Add( "y", defY+distY );
			endTween.Add( "time", 2 );
			endTween.Add( "delay", delay );
			endTween.Add( "islocal", false );
			endTween.Add( "oncomplete", "endComplete" );
			endTween.Add( "onCompleteTarget", this.gameObject );
			break;
		case 2 :
			this.transform.position = new Vector3( defX+distX, defY, transform.position.z );
			endTween.Add( "x", defX-distX );
			endTween.Add( "time", 2 );
			endTween.Add( "delay", delay );
			endTween.Add( "islocal", true );
			endTween.Add( "oncomplete", "endComplete" );
			endTween.Add( "onCompleteTarget", this.gameObject );
			break;
		case 3 :
			this.transform.position = new Vector3( defX-distX, defY, transform.position.z );
			endTween.Add( "x", defX+distX );
			endTween.Add( "time", 2 );
			endTween.Add( "delay", delay );
			endTween.Add( "islocal", true );
			endTween.Add( "oncomplete", "endComplete" );
			endTween.Add( "onCompleteTarget", this.gameObject );
			break;
		}

		Debug.Log( "Type:" + type + " " + transform.position );

		iTween.MoveTo( this.gameObject, startTween );
	}
	
	void Update ()
	{
		
	}

	/// <summary>
	/// Called by iTween by name through the oncomplete key; the second tween is started only here,
	/// so the two moves never overlap.
	/// </summary>
	void startComplete()
	{
		iTween.MoveTo( this.gameObject, endTween );
	}

	void endComplete()
	{
		Destroy( this.gameObject );
	}
}
