/*
 * Spawns a copy of the field prefab at start and spins each unpaused frame. Every 3 seconds it
 * heals every Enemy- or Player-tagged collider within 5 units and plays one sound per heal. After
 * 15 unpaused seconds it destroys the field copy and itself.
 */
using UnityEngine;

public class TurretRegen : MonoBehaviour {

	public GameObject Field;

	private Collider2D[] _hitColliders;
	private float _regenCooldown = 3.0f;
	/// <summary>
	/// Starting below zero makes the first unpaused frame heal at once.
	/// </summary>
	private float _regenCooldownTimer = -1;

	private float _distroyTimer = 15.0f;

	void Start() {
		 // Field now holds the spawned copy, which is what Destroy(Field) removes later.
		 Field = (GameObject)Instantiate(Field, 
                                                     gameObject.transform.position,
                                                     gameObject.transform.rotation); 
	}

	// Update is called once per frame
	void Update () {
		if(GameModel.Instance.isGamePaused) {
			return;
		}

		transform.Rotate(Vector3.forward * 5f);

		if(_regenCooldownTimer > 0) {
			_regenCooldownTimer -= Time.deltaTime;
		} else {
			_regenCooldownTimer = _regenCooldown;

			// The mask is the OR of both layer bits, since shift binds tighter than |.
			_hitColliders = Physics2D.OverlapCircleAll(gameObject.transform.position, 5.0f, 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("Player"));

			for(int i = 0; i < _hitColliders.Length; i++) {
				if(_hitColliders[i].gameObject.tag == "Enemy") {
                    _hitColliders[i].gameObject.GetComponent<EnemyAI>().RegenHealth();
                    AudioModel.Instance.PlayEffectByName("Regen_Turret");
				} else if(_hitColliders[i].gameObject.tag == "Player") {
					_hitColliders[i].gameObject.GetComponent<PlayerHealth>().RegenHealth();
                    AudioModel.Instance.PlayEffectByName("Regen_Turret");
				}
			}

			_hitColliders = null;
		}

		if(_distroyTimer > 0) {
			_distroyTimer -= Time.deltaTime;
		} else {
            AudioModel.Instance.PlayEffectByName("Expiration");
            Destroy(Field);
            Destroy(gameObject);
		}

	}
}
