// Stand-in for the Detonator explosion plug-in. An explosion is rendering, so Explode only records
// that it went off and logs it.
using UnityEngine;

public class Detonator : MonoBehaviour
{
	/// <summary>Host side: whether Explode was called.</summary>
	public bool exploded;

	public void Explode()
	{
		exploded = true;
		Debug.Log("Detonator: Explode at " + transform.position);
	}
}
