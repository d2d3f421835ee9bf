/*
 * Drives a 2D player through one status value that gates moving, attacking, jumping and skills.
 * Update reads keys each frame, moves the player while running, and clamps x inside the
 * orthographic camera's width. Attack, hit and landing start animator states, and CheckAttack,
 * OutAttack, OutHit and ChangIsAttack act on or restore that state when invoked. HP and mana begin
 * at their maximums and are shown on bars as fractions.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the most recently awakened player is the one other scripts reach.
	/// </summary>
	public static PlayerControl Instance;
	public Animator _ani;
	public Rigidbody2D _rig;
	/// <summary>
	/// Cleared on start and by OutAttack; it is protected, so derived classes can read and set it.
	/// </summary>
	protected bool skill1;

	#region Variable
	public status _stt;
	public enum status{
		idle,
		run,
		attack,
		hit,
		skill,
		die
	}
	public bool _isJumping;
	public float speed;
	/// <summary>
	/// Combo step: each accepted attack press adds one and picks state attack1, attack2 and so on;
	/// OutAttack and hit reset it to 0.
	/// </summary>
	private int CountAttack;
	private bool _isAttack;
	public Transform Skill1Pos;
	public float hp,mana;
	public ChangeValueBar hpbar,manabar;
	/// <summary>
	/// Current values; hp and mana stay as maximums and divide these for bar fill, e.g. _hp 3 of hp
	/// 10 shows 0.3.
	/// </summary>
	[HideInInspector]
	public float _hp,_mana;
	#endregion
	// Use this for initialization
	void Awake(){
		Instance = this;
	}
	void Start () {
		DoStart ();
	}
	protected virtual void DoStart(){
		_stt = status.idle;
		_ani.Play ("idle",0,0);
		CountAttack = 0;
		_isJumping = false;
		_isAttack = false;
		skill1 = false;

		#region create
		_hp = hp;
		_mana = mana;
		#endregion
	}
	
	// Update is called once per frame
	void Update () {
		DoUpdate ();
	}
	protected virtual void DoUpdate(){
		if (_stt == status.run) {
			// Moves along the local right axis, so this goes left when the player is turned 180
			// degrees.
			transform.Translate (Vector3.right * Time.smoothDeltaTime * speed);
		}
		if(Input.GetKeyDown(KeyCode.LeftArrow)){
			MoveLeft();
		}
		if(Input.GetKeyDown(KeyCode.RightArrow)){
			MoveRight();
		}
		if(Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow)){
			OutMove();
		}
		
		if(Input.GetKeyDown(KeyCode.Space)){
			Attack();
		}

		if(Input.GetKeyDown(KeyCode.UpArrow)){
			Jump();
		}

		if (Input.GetKeyDown (KeyCode.Z)) {
			Skill1();
		}
		//new wall show left right idle
		transform.position = new Vector3 (
			Mathf.Clamp (transform.position.x, -Camera.main.orthographicSize * Camera.main.aspect + 0.5f,
			            Camera.main.orthographicSize * Camera.main.aspect - 0.5f),
			transform.position.y,transform.position.z);
	}
	void OnCollisionEnter2D(Collision2D col){
		// Landing on a "ground" collider ends the jump and restores the idle or run clip; attack
		// or hit states keep their own clip.
		if(col.gameObject.tag == "ground" && _isJumping){
			_isJumping = false;
			if(_stt == status.idle){
				Idle();
			}else if(_stt == status.run){
				_ani.Play("run",0,0);
			}
		}
	}
	//move to left
	public void MoveLeft(){
		// Only idle or run may turn and run; the run clip restarts only from idle on the ground,
		// so mid-air turns keep the jump clip.
		if(_stt == status.idle || _stt == status.run){
			if(_stt == status.idle && !_isJumping){
				_ani.Play("run",0,0);
			}
			// Turning 180 degrees about y flips transform.right, which movement, the attack push
			// and the hit raycast all use.
			transform.eulerAngles = new Vector2(0,180);
			_stt = status.run;
		}
	}
	//move to right
	public void MoveRight(){
		if(_stt == status.idle || _stt == status.run){
			if(_stt == status.idle && !_isJumping){
				_ani.Play("run",0,0);
			}
			transform.eulerAngles = new Vector2(0,0);
			_stt = status.run;
		}
	}
	//when out move ctrl
	public void OutMove(){
		if(_stt == status.run){
			_stt = status.idle;
			// Stopping in the air keeps the jump clip; OnCollisionEnter2D plays idle on landing.
			if(!_isJumping){
				_ani.Play("idle",0,0);
			}
		}
	}
	//change status idle
	public void Idle(){
		_stt = status.idle;
		_ani.Play("idle",0,0);
	}
	//detech status attack
	private void ChangIsAttack(){
		_isAttack = false;
	}
	public void Attack(){
		if(_stt == status.run || _stt == status.idle || _stt == status.attack){
			// A press counts once the clip's ChangIsAttack event has passed; a state named
			// "attack"+CountAttack must exist.
			if(!_isAttack){
				_isAttack = true;
				AudioControl.Instance.OpenSound("PlayAttack");
				CountAttack++;
				_ani.Play("attack"+CountAttack,0,0);
				_stt = status.attack;
				// Pushes forward at 2 units per second along the facing x, keeping vertical
				// velocity.
				_rig.velocity = new Vector2((Vector3.Normalize(transform.right)*2).x, _rig.velocity.y);
			}
		}
	}
	void CheckAttack(){
		// Casts 0.9 units forward against layer 9 only; any hit, enemy-tagged or not, adds 0.2
		// mana capped at the maximum and shakes the camera.
		RaycastHit2D[] hit = Physics2D.RaycastAll(transform.position,transform.right,.9f,1<<9);
		if(hit.Length > 0){
			//add mana
			_mana += 0.2f;
			if(_mana > mana){
				_mana = mana;	
			}
			ShakeCameraControl.Instance.Shake();
			manabar.ChangeValue(_mana/mana);
			//attack
			for(int i = 0; i < hit.Length; i++){
				if(hit[i].collider.tag == "enemy"){
					hit[i].collider.gameObject.GetComponent<EnemyControl>().hit(1,transform.position);
				}
			}
		}
	}
	/// <summary>
	/// Idle sets idle first; in the air the jump clip resumes and held arrows set run without
	/// turning, while on the ground held arrows re-enter MoveLeft or MoveRight, right winning if
	/// both are held.
	/// </summary>
	public void OutAttack(){
		Idle();
		CountAttack = 0;
		_isAttack = false;
		skill1 = false;
		_rig.velocity = new Vector2(0, _rig.velocity.y);
		if(_isJumping){
			_ani.Play("jump",0,0);
			if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow)){
				_stt = status.run;
			}
		}else{
			if(Input.GetKey(KeyCode.LeftArrow)){
				MoveLeft();
			}
			if(Input.GetKey(KeyCode.RightArrow)){
				MoveRight();
			}
		}

	}
	public void Jump(){
		if(!_isJumping){
			if(_stt == status.idle || _stt == status.run){
				_isJumping = true;
				_ani.Play("jump",0,0);
				// Sets upward speed to 7 and keeps horizontal speed; the ground collision clears
				// _isJumping.
				_rig.velocity = new Vector2(_rig.velocity.x, 7);
			}
		}
	}
	public void hit(float dame, Vector3 pos){
		// While in the skill state, damage is ignored entirely.
		if (_stt == status.skill) {
			return;
		}
		//hp player fall 
		_hp -= dame;
		hpbar.ChangeValue (_hp / hp);
		_isAttack = false;
		CountAttack = 0;
		_stt = status.hit;
		AudioControl.Instance.OpenSound("playhit");
		_ani.Play ("hit", 0, 0);
		// Horizontal velocity is the x part of the unit vector toward pos, within -1 to 1, and
		// vertical velocity is zeroed.
		_rig.velocity = new Vector2(Vector3.Normalize(pos - transform.position).x, 0);
		//check hp player <= 0 => die
		if(_hp <=0 ){
			GameManagerControl.Instance.Lose();
		}else{
			
			ShakeCameraControl.Instance.Shake();
		}
	}
	public void OutHit(){
		Idle();
		// Clears _isJumping, so a hit taken mid-air ends the jump state before landing.
		_isJumping = false;
		if(Input.GetKey(KeyCode.LeftArrow)){
			MoveLeft();
		}
		if(Input.GetKey(KeyCode.RightArrow)){
			MoveRight();
		}
	}
	/// <summary>
	/// Empty here; the Z key calls it on each press, so an override decides when a skill may start.
	/// </summary>
	public virtual void Skill1(){
	}
	public virtual void CallSkill1(){
	}
}
