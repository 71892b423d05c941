/*
 * Starts each copy's animation at a random point so copies don't play in step. An Animator gets a
 * random start time and, optionally, a random speed. A legacy Animation gets a random time or a
 * start delay.
 */
using UnityEngine;
using System.Collections;

public class AnimOffset : MonoBehaviour {

	public string defaultState;
	public bool adjustSpeed;
		
	// Use this for initialization
	void Awake () {

		Animator animator = GetComponent<Animator>();
		if( animator )
		{
			animator.Play(defaultState, 0, Random.Range( 0, 100 ) * 0.01f);
			// Both Range calls take int arguments, so the upper bound is excluded: the start time
			// is 0.00 to 0.99 and the speed 0.90 to 0.99.
			if (adjustSpeed) animator.speed = Random.Range (90,100) * 0.01f;
		}

		if(GetComponent<Animation>()) StartCoroutine(WaitThenPlay());

	}

	IEnumerator WaitThenPlay()
	{
		if (!string.IsNullOrEmpty(defaultState)) {
			GetComponent<Animation> ().Play ();
			GetComponent<Animation>() [defaultState].time = Random.value * GetComponent<Animation>().clip.length;
		} else {
			yield return new WaitForSeconds (Random.value * GetComponent<Animation>().clip.length);
			GetComponent<Animation> ().Play ();
		}
	}
}
