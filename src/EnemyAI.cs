using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 *	Arquivo compartilhado entre todos os inimigos.
 * **/
public class EnemyAI : MonoBehaviour {
	public GameObject Player;
	public string EnemyName;
	public GameObject Volt;

	private PlayerHealth _playerHealth;

	public Animator		_animator;
	private float 		_animationSpeed;

	private Vector3		_moveToward;

	// Bullets
	public GameObject FirePosition;
	public GameObject Bullet;

	private	float		_attackRateCountdown;

	private float 		_moveSpeed = 1.0f;
	[HideInInspector]
	public float 		_distanceAway = 4.0f;

	private float 		_healthMax = 20.0f;
	private float 		_health = 20.0f;

	private float _introMoveCountdown = 5f;

	[HideInInspector]
	public float 		_attackRate = 2.0f;
	[HideInInspector]
	public float 		_attackDamage = 10.0f;

	[HideInInspector]public float _runSpeed = 2.0f;
	[HideInInspector]public float _walkSpeed = 2.0f;

	private List<GameObject> 	_bullets;

	private bool _isDead = false;

	private float _slowCountdown = -1f;

	public virtual void Start() {
		_bullets = new List<GameObject> ();
		_animator = transform.GetComponent<Animator> ();

		if (_animator == null) {
			Debug.LogWarning ("NO Animator");
		}
	}

	public virtual void Update() {
		// The animator is frozen while paused and restarted on resume, since Update returns early.
		if (GameModel.Instance.isGamePaused) {
			if (_animator) {
				_animator.speed = 0f;
			}
			return;
		}

		if (Player == null) {
			// Found by name, so the player object must be called "Player".
			Player = GameObject.Find ("Player");
		}

		if (_animator) {
			if (_animator.speed == 0f) {
				_animator.speed = 1f;
			}
		}

		// Acha o componente de vida do heroi para ser dano.
		if (!_playerHealth) {
			_playerHealth = Player.GetComponent<PlayerHealth> ();
		}

		// Cooldown de ataque.
		if (_attackRateCountdown > 0) {
			_attackRateCountdown -= Time.deltaTime;
		}

		// The bosses only use the shared setup and cooldown; their movement lives in their own
		// scripts.
		if (EnemyName.Equals ("Antlion")) {
			return;
		}

		if (EnemyName.Equals ("Bunyip")) {
			return;
		}

		// Só anda e se move se não for o corpus.
		if (_introMoveCountdown > 0f) {
			_introMoveCountdown -= Time.deltaTime;

			Vector3 spawn = new Vector3 (0f, 0f, 0f);
			Vector3 targ = spawn - transform.position;
			float angle =  Mathf.Atan2(targ.y, targ.x)* Mathf.Rad2Deg;

			// Rotating.
			transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);

			_moveSpeed = _runSpeed;
			_moveToward = Vector3.MoveTowards (transform.position, spawn, _moveSpeed * Time.deltaTime);
			// Z is pinned at -1 to keep enemies on a fixed layer in front of the background.
			_moveToward.z = -1f;
			transform.position = _moveToward;
			return;
		}
		// Movement.

		// Calculate the Z rotation to face player on the Z angle
		Vector3 toPlayer = Player.transform.position - transform.position;
		float angleToPlayer =  Mathf.Atan2(toPlayer.y, toPlayer.x)* Mathf.Rad2Deg;

		// Rotating.
		transform.rotation = Quaternion.AngleAxis (angleToPlayer, Vector3.forward);

		// Mudar a velocidade caso o player esteja indo pra longe ou não.
		float distance = Vector3.Distance (transform.position, Player.transform.position);
		// Beyond 20 units enemies run and closer in they walk; the equality checks leave a speed
		// set by the slow unchanged until the slow ends.
		if (_moveSpeed == _walkSpeed && distance > 20f) {
			_moveSpeed = _runSpeed;
		}
		if (_moveSpeed == _runSpeed && distance < 20f) {
			_moveSpeed = _walkSpeed;
		}

		if (_slowCountdown > 0f) {
			_slowCountdown -= Time.deltaTime;
			// Slow lasts 0.5 s at a quarter of walk speed.
			_moveSpeed = _walkSpeed * 0.25f;
		} else if (_moveSpeed == _walkSpeed * 0.25f) {
			// Once the slow is over, walk speed returns.
			_moveSpeed = _walkSpeed;
		}

		if (distance > _distanceAway) {
			_moveToward = Vector3.MoveTowards (transform.position, Player.transform.position, _moveSpeed * Time.deltaTime);
			_moveToward.z = -1f;
			transform.position = _moveToward;

			// Varios inimigos fogem e dão ataques no caminho. No longe, são inofensivos.
			if (EnemyName.Equals ("BristleBee") && distance > _distanceAway * 2f) {
				Attack ();
			}
		} else {
			if (EnemyName.Equals ("Stinger")) {
				_animator.SetTrigger ("Attack");
			}

			// Fire
			Attack ();
		}
	}

	/// <summary>
	/// Cooldown-gated: without a FirePosition the damage is applied directly, otherwise a bullet is
	/// fired.
	/// </summary>
	public void Attack() {
		if (_attackRateCountdown <= 0) {
			// Play sound
			if (EnemyName.Equals ("BarrelSludge")) {
				AudioModel.Instance.PlayEnemyEffectByName ("Barrel_Sludge");
			}else if (EnemyName.Equals ("Sludge")) {
				AudioModel.Instance.PlayEnemyEffectByName ("Sludge");
			}else if (EnemyName.Equals ("Millipede")) {
				AudioModel.Instance.PlayEnemyEffectByName ("Millipede");
			}else if (EnemyName.Equals ("BristleBee")) {
				AudioModel.Instance.PlayEnemyEffectByName ("Bristlebee_Attack");
			}else if (EnemyName.Equals ("Deathwasp")) {
				AudioModel.Instance.PlayEnemyEffectByName ("Deathwasp_Attack");
			}else if (EnemyName.Equals ("Dwearian")) {
				AudioModel.Instance.PlayEnemyEffectByName ("Dwearian_Stinger_Attack");
			}else if (EnemyName.Equals ("Stinger")) {
				AudioModel.Instance.PlayEnemyEffectByName ("Stinger_Drone_Attack");
			}else if (EnemyName.Equals ("Bunyip")) {
				AudioModel.Instance.PlayEnemyEffectByName ("Bunyip_Attack");
			}else if (EnemyName.Equals ("Antlion")) {
				AudioModel.Instance.PlayEnemyEffectByName ("Antlion_Attack_Vortex");
			}

			// Bullet not found.
			if (FirePosition == null) {
				// Se acha o player, pq so os inimigos existem na batalha e recebem o GameController.

				if (!_playerHealth) {
					_playerHealth = Player.GetComponent<PlayerHealth> ();
				}

				_playerHealth.ReduceHealth (_attackDamage);
			} else {
				_bullets.Add (Instantiate (Bullet, FirePosition.transform.position, FirePosition.transform.rotation) as GameObject);
				// Bullets fly at 12 units/s and never pierce.
				_bullets [_bullets.Count - 1].GetComponent<Bullet> ().SetSpecs (_attackDamage, 12.0f, false);

				// Deixando a cadencia de tiro do Stinger.
				if (EnemyName.Equals ("Stinger")) {
					StartCoroutine (ShootTwoMore ());
				}
			}
				// Cooldown resets only when an attack actually happens.
				_attackRateCountdown = _attackRate; 
		}
	}

	// Cadencia de tiro do Stringer.
	IEnumerator ShootTwoMore() {
		yield return new WaitForSeconds(0.1f);

		_bullets.Add (Instantiate (Bullet, FirePosition.transform.position, FirePosition.transform.rotation) as GameObject);
		_bullets [_bullets.Count - 1].GetComponent<Bullet> ().SetSpecs (_attackDamage, 12.0f, false);

		yield return new WaitForSeconds(0.1f);
		_bullets.Add (Instantiate (Bullet, FirePosition.transform.position, FirePosition.transform.rotation) as GameObject);
		_bullets [_bullets.Count - 1].GetComponent<Bullet> ().SetSpecs (_attackDamage, 12.0f, false);
	}

	public void ReduceHealth(float dmg) {
		_health -= dmg;

		if (_health <= 0) {
			// The dead flag stops later hits from adding score or dropping loot again.
			if (_isDead) {
				return;
			}
			_isDead = true;
			// Base 25 points; the Antlion totals 125 and the Bunyip 225.
			GameModel.Instance.score += 25;

			if (EnemyName == "Antlion") {
				GameModel.Instance.score += 100;
				/* DESTROYS THE ENTIRE ANTLION, which is the Parente object of the obj, which is the child */
				DropLoot ();
				// The Antlion script sits on a child, so the parent is destroyed to take the whole
				// boss.
				Destroy (gameObject.transform.parent.gameObject);
				// Clears the pull slow, since the Antlion can no longer clear it.
				GameModel.Instance.isSpeedSlowed = false;
			} else if (EnemyName == "Bunyip") {
				GameModel.Instance.score += 200;

				DropLoot ();
				// Make it appear over EEL!
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 10.0f);

				// Fade object and Destroy it.
				StartCoroutine(FadeOut(gameObject.transform.parent.gameObject));
			} else {
				DropLoot ();
				Destroy (gameObject);
			}
		}
	}

	public void Slow() {
		_slowCountdown = 0.5f;
	}

	public void DropLoot() {
		PickupDropSystem.instance.DropLoot (transform.position);
	}

	public void RegenHealth() {
		Debug.Log (gameObject.name + ": Healed Enemy");
		// Heals a fraction of max health, capped at max; e.g. 0.2 of 80 heals 16.
		_health += _healthMax * GameModel.Instance.regenPercent;
		if (_health > _healthMax) {
			_health = _healthMax;
		}
	}

	public void SetMaxHealth(float x) {
		_healthMax = x;
		_health = _healthMax;
	}

	public float GetHealthPercent() {
		// Health can go below zero, so this can return a negative.
		return _health / _healthMax;
	}

	IEnumerator FadeOut(GameObject x) {
		Color color = x.transform.GetComponent<Renderer>().material.color;

		while (color.a > 0) {
			// Alpha drops 0.001 per frame, taking about 1000 frames from full opacity.
			color = new Color(color.r, color.g, color.b, color.a - 0.001f);
			x.transform.GetComponent<Renderer>().material.color = color;
			yield return null;
		}

		Destroy (x);
	}
}
