/*
 * A timed gun turret that fires every 0.2 seconds at one locked target while the game is unpaused.
 * With no target, it takes the first enemy-layer collider within radius 5 and keeps that target,
 * at any distance, until the object is destroyed. Each shot turns the turret to face the target,
 * triggers the fire animation and spawns a bullet at Tip, passing SetSpecs the 15 gun damage, 12
 * and false. Without a target it spins 3 degrees per frame, and it destroys itself after 15
 * unpaused seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurretGun : MonoBehaviour {
    public GameObject Bullet;
    public GameObject Tip;

    private List<GameObject> _bullets;
    private float _gunDamage = 15.0f;

    private float _distroyTimer = 15.0f; // 15 seconds

    private float _gunCooldownTimer;
    private float _gunCooldown = 0.2f;

    private Collider2D[] _hitColliders;
    private GameObject _enemy;

    private Animator _animator;

    void Start () {
        _bullets = new List<GameObject>();
    }
	
	void Update () {
        // The Animator is fetched in Update, before the pause check, so it is cached even while
        // the game is paused.
        if (_animator == null) {
            _animator = gameObject.GetComponent<Animator>();
        }

        if (GameModel.Instance.isGamePaused) {
            return;
        }

        if (_gunCooldownTimer > 0) {
            _gunCooldownTimer -= Time.deltaTime;
        } else {
            _gunCooldownTimer = _gunCooldown;
            if (_enemy == null) {
                _hitColliders = Physics2D.OverlapCircleAll(gameObject.transform.position, 5.0f, 1 << LayerMask.NameToLayer("Enemy"));
                if (_hitColliders.Length > 0) {
                    _enemy = _hitColliders[0].gameObject;
                }
                _hitColliders = null;
            }
            if (_enemy != null) {
                Vector3 dir = _enemy.transform.position - transform.position;
                // Atan2 gives the angle from the +x axis toward the enemy, so an enemy straight
                // above yields 90 degrees. Rotating by that angle about z points the turret's +x
                // side at the enemy.
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                _animator.SetTrigger("fire");
                AudioModel.Instance.PlayEffectByName("Machine_Gun_Turret_Firing_Loop");
                // Shoot at enemy
                _bullets.Add(Instantiate(Bullet, Tip.transform.position, Tip.transform.rotation) as GameObject);
                _bullets[_bullets.Count - 1].GetComponent<Bullet>().SetSpecs(_gunDamage, 12.0f, false);
            }
        }
        // Spinning happens every unpaused frame without a target, not just on cooldown ticks, so
        // the turret rotates 3 degrees per frame regardless of frame rate.
        if (_enemy == null) {
            transform.Rotate(Vector3.forward * 3);
        }
        if (_distroyTimer > 0) {
            _distroyTimer -= Time.deltaTime;
        } else {
            AudioModel.Instance.PlayEffectByName("Expiration");
            Destroy(gameObject);
        }
	}
}
