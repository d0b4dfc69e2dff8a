/*
 * A timed gravity turret that spawns its field object on Start. While the game is unpaused, it
 * scans a radius of 5 once per second and calls Slow on each collider tagged Enemy, playing a
 * sound for each hit. After 15 unpaused seconds it plays an expiration sound and destroys both the
 * field and itself.
 */
using UnityEngine;

public class TurretGravity : MonoBehaviour {
    public GameObject Field;

    private float _slowCooldownTimer;
    private float _slowCooldown = 1.0f;
    private Collider2D[] _hitColliders;
    private float _distroyTimer = 15.0f; // 15 seconds

    void Start () {
        // Field is replaced by the spawned copy, so the later Destroy removes that instance rather
        // than the assigned object.
        Field = Instantiate(Field, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
	}

	void Update () {
        if (GameModel.Instance.isGamePaused) {
            return;
        }
        if (_slowCooldownTimer > 0) {
            _slowCooldownTimer -= Time.deltaTime;
        } else {
            _slowCooldownTimer = _slowCooldown;
            // The mask covers both the Enemy and Player layers, but only colliders tagged Enemy
            // are slowed.
            _hitColliders = Physics2D.OverlapCircleAll(gameObject.transform.position, 5.0f, 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("Player"));
            for (int i = 0; i < _hitColliders.Length; i++) {
                if (_hitColliders[i].gameObject.tag == "Enemy") {
                    AudioModel.Instance.PlayEffectByName("Gravity_Generator");
                    _hitColliders[i].gameObject.GetComponent<EnemyAI>().Slow();
                }
            }
            _hitColliders = null;
        }
        if (_distroyTimer > 0) {
            _distroyTimer -= Time.deltaTime;
        } else {
            AudioModel.Instance.PlayEffectByName("Expiration");
            Destroy(Field);
            Destroy(gameObject);
        }
	}
}
