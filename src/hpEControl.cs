/*
 * Places a fill bar at the UI position of a world transform and follows it every frame. One second
 * after the latest Init, it clears the parent EnemyControl's hpBar and despawns into the "game"
 * pool.
 */
using UnityEngine;
using PathologicalGames;

public class hpEControl : MonoBehaviour {
	public UISprite _nar;
	private Transform _pa;
	// Use this for initialization
	public void Init(float hp, Transform pa){
		_nar.fillAmount = hp;
		_pa = pa;
		transform.position = GameManagerControl.Instance.ChangeToUIPos(_pa.position);
		CancelInvoke ("despawn");
		Invoke ("despawn", 1f);
	}
	void Update () {
		transform.position = GameManagerControl.Instance.ChangeToUIPos(_pa.position);
	}
	public void despawn(){
		if (gameObject.activeInHierarchy) {
			CancelInvoke ("despawn");
			_pa.GetComponentInParent<EnemyControl> ().hpBar = null;
			PoolManager.Pools ["game"].Despawn (transform);
		}
	}
}
