/*
 * Runs the pit around an antlion and checks for the player on a timer rather than every frame.
 * While the idle sprite still exists, a player within 6 units reveals the antlion and collapses
 * the idle sprite before destroying it. After that, a player within 7.5 units is flagged as slowed
 * and dragged toward the pit's centre, and leaving the radius clears the flag.
 */
using UnityEngine;

public class AntlionGameplay : MonoBehaviour {
	public GameObject Idle;
	public GameObject Antlion;
	private Collider2D[] _hitColliders;

	private float _cooldown = 0.5f;

	// Use this for initialization
	void Start () {
		Antlion.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (GameModel.Instance.isGamePaused) {
			return;
		}

		// The cooldown gates the physics query: at 0.5 seconds the circle is tested about twice a
		// second.
		if (_cooldown > 0) {
			_cooldown -= Time.deltaTime;
			return;
		}
		_cooldown = 0.5f;
		// Esta parado
		if (Idle) {
			// Idle is a Unity object reference, so once Destroy has taken effect it tests false
			// and the pulling branch runs instead.
			_hitColliders = Physics2D.OverlapCircleAll (gameObject.transform.position, 6f, 1 << LayerMask.NameToLayer ("Player"));
			if (_hitColliders.Length > 0) {
				_cooldown = 0.3f;
				Antlion.SetActive (true);
				Idle.transform.GetComponent<Animator> ().SetBool ("hasColapsed", true);
				Destroy (Idle, 0.8f);
			}
		}else{ // Sugando.
			_hitColliders = Physics2D.OverlapCircleAll (gameObject.transform.position, 7.5f, 1 << LayerMask.NameToLayer ("Player"));
			if (_hitColliders.Length > 0) {
				if (!GameModel.Instance.isSpeedSlowed) {
					GameModel.Instance.isSpeedSlowed = true;
				}
				// Retira o player da range do Antlion.
				_cooldown = -1f;

				// The negative cooldown set above keeps this check running every frame while the
				// player is caught. Only the first collider found is pulled, and only while it is
				// more than 4.5 units out.
				if (Vector3.Distance (_hitColliders[0].gameObject.transform.position, transform.position) > 4.5f ) {
					Vector3 target = gameObject.transform.position;
					// The target keeps the player's own z, so only x and y change, at 0.7 units
					// per second.
					target.z = _hitColliders [0].gameObject.transform.position.z;

					_hitColliders [0].gameObject.transform.position = Vector3.MoveTowards (_hitColliders [0].gameObject.transform.position, target, 0.7f * Time.deltaTime);
				}
			}else{
				// Por algum motivo ele ficava resetando durante a corrotina.
				if (GameModel.Instance.isSpeedSlowed) {
					GameModel.Instance.isSpeedSlowed = false;
				}
				_cooldown = 0.3f;
			}
		}
	}
}
