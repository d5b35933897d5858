/*
 * Base behaviour for an enemy plane, with protected helpers that per-frame code is meant to call.
 * Init links the enemy to its EnemyBase and Player and derives speed, health and damage figures.
 * preUpdateStatus and updateStatus then sync sound, the health bar, shooting and engine smoke.
 * StartShooting and StopShooting toggle the firing state that updateStatus acts on. Die, FlyAway,
 * Hide and Disappear change how the plane is shown, and each returns early once the script is
 * disabled.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	
	public EnemyType enemyType = EnemyType.BF109;
	public EnemyMode enemymode = EnemyMode.Normal;

	public GameObject[] plane;
	public Pieces[] piece;
	public GameObject healthBar;
	public bool hasHealthBar = true;
	public float healthBarHeight = 60.0f;

	public GameObject bullet;
	public Transform[] firePosition;
	public float shootingInterval = 0.2f;
	public float bulletSpeed = 400.0f;
	public float radius = 30.0f;
	
	public float speed = 100.0f;

	public ParticleSystem explosion ;
	public AudioSource explosionSound;
	public float explodeShockDistance = 1000.0f;
	public float explodeShockRate = 5.0f;
	public AudioSource gunFireSound;
	
	/// <summary>
	/// These are set only in Init, and ShootByMissile, updateStatus, StopShooting and Die all use
	/// them, so Init must run first.
	/// </summary>
	protected EnemyBase m_enemyBase;
	protected Player m_player;
	protected float m_emergeTime;
	protected float m_waitingTime;
	protected float[] m_turnAngles;
	/// <summary>
	/// Only reset in Init here, and it raises the damage each shot deals to the player in
	/// updateStatus.
	/// </summary>
	protected int m_turnCount;
	
	public float focusTime = 2.0f;
	
	private bool m_focusAtStart = false;
	public bool focusAtStart{
		get{ return m_focusAtStart; }
		set{ m_focusAtStart = value; }
	}
	
	public CannonBall cannonBall;
	
	public float passThroughHeightMin;
	public float passThroughHeightMax = 800.0f;
	public float passThroughSpeedMin = 100.0f;
	public float passThroughSpeedMax = 200.0f;
	public float passThroughAngleOffsetMin = 5.0f;
	public float passThroughAngleOffsetMax = 10.0f;
	
	public float passThroughDistance;
	protected float passThroughSpeed;
	
	public GameObject[] enginesWithSmoke;
	public GameObject[] engineSmokes;
	
	private EnemyHealth health ;
	private float maxHealth;
	private float m_hp;
	
	/// <summary>
	/// Derived in Init from speed. damageApplyInterval is the gap between damage chunks sent to the
	/// player.
	/// </summary>
	private float damageRate;
	private float damageApplyInterval = 0.5f;
	private float damageRiseRatio;
	/// <summary>
	/// Index of the next engine to swap for its smoking version, paired by index across
	/// enginesWithSmoke and engineSmokes.
	/// </summary>
	private int damagedEngines;
	
	private bool bShooting = false;
	private float attackingStartTime;
	
	private float lastShootTime;
	
	private bool m_attackStarted = false;
	public bool attackStarted{
		get{ return m_attackStarted; }
		set{ m_attackStarted = value; }
	}
	
	/// <summary> ゲーム開始時から画面内に表示しておくか。 </summary>
	private bool m_hide = false;
	
	/// <summary> 画面上から消したり、登場状態まで戻したりできるように </summary>
	private bool m_disappear = false;
	
	private bool m_dead;
	
	//シュートダウン通知フラグ
	private bool m_shootdown = false;
	
	public EnemyType type{
		get{ return enemyType; }
	}
	
	public bool healthBarVisible {
		get {
			return health != null && health.barVisible;
		}
		set {
			if (health != null) {
				health.barVisible = value;
			}
		}
	}
	
	public bool hide{
		get{ return m_hide; }
		set{ m_hide = value; }
	}
		
	public bool disappear{
		get{ return m_disappear; }
		set{ m_disappear = value; }
	}
	
	public bool dead{
		get{ return m_dead; }
		set{ m_dead = value; }
	}
	
	//shootdownプロパティの設定
	public bool shootdown{ 
		get{ return m_shootdown; }
		set{ m_shootdown = value; }
	}
	

	void Awake () {
		if(hasHealthBar){
			// The bar is its own object placed above the plane, not a child, so updateStatus moves
			// it and OnDestroy removes it.
			GameObject healthBarObject = Instantiate(healthBar, transform.position+new Vector3(0,healthBarHeight,0), transform.rotation) as GameObject;
			health = healthBarObject.GetComponent<EnemyHealth>();
			if(m_hide){
				health.barVisible = false;
			}
		}
		foreach(GameObject go in engineSmokes) go.active = false;
		damagedEngines = 0;
	}
	
	public float hp {
		get {
			return m_hp;
		}
		set {
			// hp never goes below 0, and any value at or below 0 calls Die. Once Die has disabled
			// the script, its guard ignores further hits.
			m_hp = Mathf.Max(0, value);
			if (health != null) {
				health.health = m_hp / maxHealth;
			}
			if (m_hp <= 0) {
				Die();
			}
		}
	}
	
	public void ShootByMissile(){
		// With a missileDamage of 50 and a factor of 0.5, each missile removes 25 hp.
		hp -= Config.GetInstance().missileDamage * m_enemyBase.missileDamageFactor;
	}
	
	public virtual bool IsAttacking(){
		return true;
	}
	
	public virtual bool StartAttacking(){
		return false;
	}
	
	protected void preUpdateStatus(){

		//pause時には音を止める。
		if(audio != null){
			// A timeScale of 0 means paused, so the sound stops; otherwise playback follows the
			// soundOn setting.
			if(Time.timeScale == 0.0f){
				if (audio.isPlaying) {
					audio.Stop();
				}
			} else if (Config.GetInstance().soundOn && !audio.isPlaying) {
				audio.Play();
			} else if (!Config.GetInstance().soundOn && audio.isPlaying) {
				audio.Stop();
			}
		}
	}
	
	protected void updateStatus(){
		if(m_dead) return;
		
		if (health != null) {
			// The bar is shown only if the config allows it and the plane is neither hidden, gone,
			// nor under a base-wide hide.
			if (Config.GetInstance().enemyHealthBarOn && !m_disappear && !m_hide && !m_enemyBase.hideEnemyHealthBar) {
				health.barVisible = true;
				health.transform.position = transform.position + new Vector3(0, healthBarHeight, 0);
			} else {
				health.barVisible = false;
			}
		}
		
		// Each fire position spawns one bullet aimed at the main camera. The aim is jittered by up
		// to 3 units, the bullet gets bulletSpeed as a velocity change and is destroyed after 3
		// seconds.
		if(bShooting && Time.time - lastShootTime > shootingInterval){
			for(int i=0;i<firePosition.Length;i++){
				Vector3 dir = Camera.main.transform.position - firePosition[i].position + Random.insideUnitSphere*3;
				dir.Normalize();
				Quaternion rot = Quaternion.LookRotation(dir);
				GameObject go = Instantiate(bullet ,firePosition[i].position, rot) as GameObject;
				go.rigidbody.AddForce(dir*bulletSpeed,ForceMode.VelocityChange);
				Destroy(go, 3.0f);
			}
			lastShootTime = Time.time;
		}
		if(bShooting) {
			if (Config.GetInstance().soundOn && gunFireSound != null && !gunFireSound.isPlaying) {
				gunFireSound.Play();
			} else if (!Config.GetInstance().soundOn && gunFireSound != null && gunFireSound.isPlaying) {
				gunFireSound.Stop();
			}
			// Player damage comes in chunks, not per bullet: damageRate × interval × (1 +
			// turnCount × riseRatio). For example, 20 × 0.5 × (1 + 2 × 0.1) = 12.
			if(Time.time - attackingStartTime > damageApplyInterval){
				m_player.ShotByEnemy(damageRate*damageApplyInterval*(1.0f+m_turnCount*damageRiseRatio));
				attackingStartTime = Time.time;
			}
		}
		else if(gunFireSound != null && gunFireSound.isPlaying) {
			gunFireSound.Stop();
		}
		
		// With two smoke engines, the first starts smoking below 2/3 of max hp and the second
		// below 1/3, at most one per frame.
		if(damagedEngines < engineSmokes.Length && m_hp < maxHealth*(engineSmokes.Length-damagedEngines)/(engineSmokes.Length+1) && !engineSmokes[damagedEngines].active){
			enginesWithSmoke[damagedEngines].active = false;
			engineSmokes[damagedEngines].active = true;
			damagedEngines++;
		}
	}
	
	protected void StartShooting(){
		bShooting = true;
		// Resetting both timers makes the first volley and the first damage chunk wait a full
		// interval.
		lastShootTime = Time.time;
		attackingStartTime = Time.time;
	}
	
	protected void StopShooting(){
		bShooting = false;
		m_player.enemyEndOfShoot = true;
	}
	
	public void ForceDie() {
		Die();
	}
	
	protected void Die(){
		if (!enabled) return;
		
			
		if (health != null) {
			Destroy(health.gameObject);
			health = null;
		}
		
		foreach(GameObject go in plane) Destroy(go);
		if(piece.Length > 0){
			// One randomly chosen debris set takes over, starting with the plane's current
			// velocity.
			int pp = Random.Range(0,piece.Length);
			piece[pp].SetStartSpeed(GetCurrentSpeed());
			piece[pp].explosionCenter = transform.position;
			piece[pp].enabled = true;
		}
		if(explosion != null) explosion.Emit(1);
		
		if(Config.GetInstance().soundOn == true && explosionSound != null){
			explosionSound.Play();
		}
		
		// Shake falls off linearly with distance. The distance is capped at 0.9 ×
		// explodeShockDistance, so even far kills give at least 10% of explodeShockRate. With the
		// defaults (1000, 5), 200 units away gives 4.
		float sd = Mathf.Min((transform.position-m_player.transform.position).magnitude, 0.9f*explodeShockDistance);
		float shock = Mathf.Max(explodeShockRate*(explodeShockDistance-sd)/explodeShockDistance, 0.0f);
		Camera.main.rigidbody.AddTorque(Random.insideUnitSphere*shock, ForceMode.Impulse);
		
		m_dead = true;
		m_shootdown = true;//撃墜したときはtrue
		collider.enabled = false;
		// Disabling the script stops further updates and makes later Die, FlyAway, Hide or Show
		// calls return early.
		enabled = false;
		if (audio != null) {
			audio.enabled = false;
		}
		
		if(cannonBall != null) cannonBall.LoseFocus();
	}
	
	/// <summary>
	/// Ends the enemy like Die but with no explosion or debris, and shootdown false marks a retreat
	/// rather than a kill.
	/// </summary>
	protected void FlyAway(){
		if (!enabled) return;
		
		if (health != null) {
			Destroy(health.gameObject);
			health = null;
		}
		
		m_dead = true;
		m_shootdown = false;//撤退時はfalse
		enabled = false;
		collider.enabled = false;
		if (audio != null) {
			audio.enabled = false;
		}
	}
	
	/// <summary>
	/// Unlike Disappear, Hide keeps the collider and audio enabled, so the plane can still be hit.
	/// </summary>
	protected void Hide(){
		if (!enabled) return;
		
		m_hide = true;
		foreach(GameObject go in plane) go.active = false;
		if (health != null) {
			health.barVisible = false;
		}
	}
	
	protected void Show(){
		if (!enabled) return;
		
		m_hide = false;
		foreach(GameObject go in plane) go.active = true;
		if (health != null) {
			health.barVisible = true;
		}
	}
	
	protected void Disappear(){
		if (!enabled) return;
		
		m_disappear = true;
		collider.enabled = false;
		foreach(GameObject go in plane) go.active = false;
		if (health != null) {
			health.barVisible = false;
		}
		if (audio != null) {
			audio.enabled = false;
		}
	}
	
	protected void Appear(){
		if (!enabled) return;
		
		m_disappear = false;
		collider.enabled = true;
		foreach(GameObject go in plane) go.active = true;
		if (health != null) {
			health.barVisible = true;
		}
		if (audio != null) {
			audio.enabled = true;
		}
	}
	
	private void OnDestroy() {
		if (health != null) {
			Destroy(health.gameObject);
		}
	}
	
	public void Init(EnemyBase enemyBase, Player player, float waitingTime, float[] turnAngles){
		m_enemyBase = enemyBase;
		m_player = player;
		m_emergeTime = Time.time;
		m_waitingTime = waitingTime;
		m_turnAngles = turnAngles;
		m_turnCount = 0;
		
		// Calling Init again would multiply speed a second time.
		if(m_enemyBase.enemySpeedMultiple.Length > (int)type) speed *= m_enemyBase.enemySpeedMultiple[(int)type];

		maxHealth = Config.GetInstance().enemyHealth[(int)type];
		if(m_enemyBase.enemyHealthMultiple.Length > (int)type) maxHealth *= m_enemyBase.enemyHealthMultiple[(int)type];
		// Assigning the field skips the hp setter, so neither the bar update nor Die runs here.
		m_hp = maxHealth;

		damageRate = Config.GetInstance().enemyDemageRate[(int)type];
		if(m_enemyBase.IsBoss(type)){
			if (health != null) {
				health.isBoss = true;
			}
		}
		
		if(enemyBase.allEnemyHide){
			Hide();
		}
		
		// Both figures scale with speed. At speed 100, damage comes every 0.5 s; at 200, every
		// 0.25 s with twice the rate, so faster planes hurt more.
		damageRate = speed*damageRate/100;
		damageApplyInterval = 50/speed;
		damageRiseRatio = Config.GetInstance().enemyDemageRiseRatio;
	}
	
	public virtual Vector3 GetCurrentSpeed (){
		// The model's local −X axis is treated as its flight direction.
		Vector3 dir = transform.TransformDirection(-1,0,0);
		return dir * speed;
	}
}
