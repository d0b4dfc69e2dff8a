/*
 * A multi-segment enemy that adds to the shared movement by pausing and resuming the animators of
 * its child segments. It also hides segments as health drops: one below 61% and another below 31%.
 */
using UnityEngine;

public class MillipedeAI : EnemyAI {
	private Transform[] _bodyParts;

	public override void Start() { 
		_distanceAway = 3.2f;
		_attackRate = 2.0f;
		_attackDamage = 70 + GameModel.Instance.WaveBonus ();
		_runSpeed = 3.5f;
		_walkSpeed = 3.5f;
		SetMaxHealth (80 + GameModel.Instance.WaveBonus ());

		// GetComponentsInChildren also returns this object's own Transform at index 0. The shifts
		// drop it and index 3 is set to null, while later entries stay as they are.
		_bodyParts = GetComponentsInChildren<Transform>();

		_bodyParts [0] = _bodyParts [1];
		_bodyParts [1] = _bodyParts [2];
		_bodyParts [2] = _bodyParts [3];

		_bodyParts [3] = null;
	}

	public override void Update() {
		base.Update ();
		if (GameModel.Instance.isGamePaused) {
			// If this segment's animator already has zero speed, the pause was applied on an
			// earlier frame and the loop is skipped.
			if (_bodyParts[2].GetComponent<Animator>()) {
				if (_bodyParts[2].GetComponent<Animator>().speed == 0f) {
					return;
				}
			}
			for(int x = 0; x < (_bodyParts.Length); x++) {
				if (_bodyParts[x] != null) {
					Animator animator = _bodyParts[x].GetComponent<Animator>();

					if (animator) {
						animator.speed = 0f;
					}
				}
			}
			return;
		}

		// Zero speed on the first segment means the game has just resumed, so every segment goes
		// back to full speed.
		if (_bodyParts[0].GetComponent<Animator>()) {
			if (_bodyParts[0].GetComponent<Animator>().speed == 0f) {
				for(int x = 0; x < (_bodyParts.Length); x++) {
					if (_bodyParts[x]) {
						Animator animator = _bodyParts[x].GetComponent<Animator>();
						if (animator) {
							animator.speed = 1f;
						}
					}
				}
			}
		}

		// Atualiza as sornas do Millipede de acordo com a magnitude da vida.
		if (GetHealthPercent() < 0.61f) {
			if(_bodyParts [2].gameObject.activeSelf) { 
				_bodyParts [2].gameObject.SetActive (false);
			}

			// The check is nested, so at 25% health both segments end up hidden.
			if (GetHealthPercent() < 0.31f) {
				if(_bodyParts [1].gameObject.activeSelf) { 
					_bodyParts [1].gameObject.SetActive (false);
				}
			}
		}
	}
}
