using UnityEngine;
using System.Collections;

public class ShakeCameraControl : MonoBehaviour {
	public static ShakeCameraControl Instance;
	
	// Use this for initialization
	void Start () {
		Instance = this;
	}
	
	/// <summary>
	/// Stopping by name first restarts the shake instead of stacking two loops.
	/// </summary>
	public void Shake(){
		enabled = true;
		StopCoroutine ("ShakeLoop");
		StartCoroutine ("ShakeLoop");
	}
	IEnumerator ShakeLoop(){
		for(int i = 0; i < 10; i++){
			// Jitters up to 0.06 around a fixed (0,0,-10), then comes back to it.
			transform.position = new Vector3(0,0,-10)+new Vector3(Random.Range(-0.06f,0.06f), Random.Range(-0.06f,0.06f),0);
			yield return new WaitForSeconds(0.01f);
		}
		transform.position = new Vector3(0,0,-10);
	}
}
