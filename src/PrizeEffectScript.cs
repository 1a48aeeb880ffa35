/*
 * After lifeTime seconds, turns off emission on the particle emitter of every child of this
 * object.
 */
using UnityEngine;

public class PrizeEffectScript : MonoBehaviour {
	public float lifeTime = 2;
	
	void Start () {
	
	}
	
	void Update () {
		lifeTime -= Time.deltaTime;
		if(lifeTime < 0)
		for(int i = 0 ; i < transform.childCount ; i++)
		{
			transform.GetChild(i).gameObject.particleEmitter.emit =false;
		}
	}
}
