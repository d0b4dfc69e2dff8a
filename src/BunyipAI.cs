/*
 * An enemy that stays in place, with two modes that share _insideRailRange as a state flag. While
 * that value is above -998, a player within 15 units makes the body surface and face the player.
 * It bites on a 6-second cooldown when closer than 8 units and otherwise creeps forward while its
 * local y is below -0.5. With no player in range it backs away until local y reaches -5 and hides.
 * While hidden, the tail timer and a 25-unit scan count the flag down, and at -999 the tail sweeps
 * until it resets.
 */
using UnityEngine;

public class BunyipAI : EnemyAI {
	public GameObject Tail;
	private float _tailCooldown = 9.0f;
	/// <summary>
	/// Start overwrites this with the full 9-second cooldown before the first Update.
	/// </summary>
	private float _tailCountDown = -0.1f;
	private Collider2D[] _hitColliders;

	private float _biteAttack = 0f;
	private Vector3 _moveTowardPlayer;

	private bool _isBodyVisible = false;

	/// <summary>
	/// -999 is a sentinel: above -998 the body logic runs, and below -998 the tail sweep is active.
	/// </summary>
	private float _insideRailRange = -999f;

	public override void Start () {
		base.Start ();
		_distanceAway = 8.0f;
		_attackRate = 6f;
		_attackDamage = 90 + GameModel.Instance.WaveBonus ();
		_runSpeed = 0.0f;
		_walkSpeed = 0.0f;
		SetMaxHealth (70 + GameModel.Instance.WaveBonus () * 2);
		_tailCountDown = _tailCooldown;

		_insideRailRange = 2.0f;
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
		if (GameModel.Instance.isGamePaused) {
			return;
		}
		// Forces full animation speed each frame while the game runs.
		_animator.speed = 1f;

		// AI
		if (_biteAttack > 0) {
			_biteAttack -= Time.deltaTime;
		}

		// Mostrar corpo inteiro.
		if (_insideRailRange > -998f) {
			// Lock on player.
			_hitColliders = Physics2D.OverlapCircleAll (gameObject.transform.position, 15f, 1 << LayerMask.NameToLayer ("Player"));


			if (_hitColliders.Length > 0) {
				_isBodyVisible = true;

				Vector3 targ = Player.transform.position - transform.position;
				float angle =  Mathf.Atan2(targ.y, targ.x)* Mathf.Rad2Deg;

				// A negative y scale on the parent mirrors the visible rotation, so the angle is
				// negated to keep facing the player.
				if (transform.parent.gameObject.transform.localScale.y < 0) {
					angle *= -1; // Inverte o ângulo quando a escala está invertida.
				}

				// Rotating.
				transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);

				float distance = Vector3.Distance (transform.position, Player.transform.position);
				if (distance < _distanceAway) {
					if (_animator.GetBool ("isMoving")) {
						_animator.SetBool ("isMoving", false);
					}

					// The bite has its own timer, and Attack also checks the shared countdown;
					// both are set from _attackRate.
					if (_biteAttack <= 0) {
						_biteAttack = _attackRate;
						_animator.SetTrigger ("attack");
						Attack ();
					}
				} else {

					_moveTowardPlayer = Vector3.MoveTowards (transform.position, Player.transform.position, 1.3f * Time.deltaTime);
					_moveTowardPlayer.z = transform.position.z;

					// The body moves toward the player only while local y is below -0.5; otherwise
					// it stops and clears isMoving.
					if (transform.localPosition.y < -0.5f) {
						/** Se entrar nesse, eh pra se mover na direcao do player **/
						if (!_animator.GetBool ("isMoving")) {
							_animator.SetBool ("isMoving", true);
						}
						transform.position = _moveTowardPlayer;
					} else {
						if (_animator.GetBool ("isMoving")) {
							_animator.SetBool ("isMoving", false);
						}
					}
				}
			}else{
				// A negative maxDistanceDelta makes MoveTowards step away from the player, here
				// 1.3 units per second.
				_moveTowardPlayer = Vector3.MoveTowards (transform.position, Player.transform.position, -1.3f * Time.deltaTime);
				_moveTowardPlayer.z = transform.position.z;

				if (transform.localPosition.y > -5f) {
					if (!_animator.GetBool ("isMoving")) {
						_animator.SetBool ("isMoving", true);
					}
					Vector3 targ = Player.transform.position - transform.position;
					float angle =  Mathf.Atan2(targ.y, targ.x)* Mathf.Rad2Deg;

					if (transform.parent.gameObject.transform.localScale.y < 0) {
						angle *= -1; // Inverte o ângulo quando a escala está invertida.
					}

					// Rotating.
					transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);

					transform.position = _moveTowardPlayer;
				} else {
					if (_animator.GetBool ("isMoving")) {
						_animator.SetBool ("isMoving", false);
					}
					_isBodyVisible = false;
				}
			}
		}

		// A visible body restores the counter to 2 and skips all tail logic for this frame.
		if (_isBodyVisible) {
			_insideRailRange = 2.0f;
			return;
		}

		// Ataque
		if (_tailCountDown > -0.1f) {
			_tailCountDown -= Time.deltaTime;
		}

		// Range da cauda que checa se nps estao dentro do corpo.
		if (_tailCountDown < 0.1f) {
			// Layer masks are bit flags, so OR-ing the two shifted layer bits queries enemies and
			// the player in one call.
			_hitColliders = Physics2D.OverlapCircleAll (gameObject.transform.position, 25f, 1 << LayerMask.NameToLayer ("Enemy") | 1 << LayerMask.NameToLayer ("Player"));
			if (_hitColliders.Length > 0) {
				if (_hitColliders.Length > 0) {
					// Starting from 2, the counter needs a little over 2.1 seconds of continuous
					// hits to drop below -0.1.
					_insideRailRange -= Time.deltaTime;
					Debug.Log (_insideRailRange);
					if (_insideRailRange < -0.1f) {
						_insideRailRange = -999f;
					}
				}
			}else{
				if (_insideRailRange > -998f) {
					_insideRailRange = 2.0f;
				}
			}
		}

		if (_insideRailRange < -998f) {
			// This reads the quaternion's z component, not euler degrees. The tail turns 1.5
			// degrees per frame until z falls between 0 and 0.1, then snaps to 345 degrees and
			// restarts the cooldown.
			if (Tail.transform.rotation.z > 0f) {
				if (Tail.transform.rotation.z < 0.1) {
					Tail.transform.eulerAngles = new Vector3 (0f, 0f, 345f);
					_tailCountDown = _tailCooldown;
					_insideRailRange = 2.0f;
				} else {
					Tail.transform.Rotate (Vector3.forward * -1.5f);
				}
			} else {
				Tail.transform.Rotate (Vector3.forward * -1.5f);
			}
		}
	}
}
