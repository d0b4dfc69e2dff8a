/*
 * Copies the shared score and volts counts into two text meshes while the game is unpaused. It
 * caches the last values it showed, so each text is rewritten only when its count changes.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {
    public TextMesh Score;
    public TextMesh Volts;

    private int _localScore;
    private int _localVolts;

	// Update is called once per frame
	void Update () {
        if (GameModel.Instance.isGamePaused) {
            return;
        }
        if (_localScore != GameModel.Instance.score) {
            _localScore = GameModel.Instance.score;
            Score.text = "" + _localScore;
        }

        if (_localVolts != GameModel.Instance.volts) {
            _localVolts = GameModel.Instance.volts;
            Volts.text = "" + _localVolts;
        }
	}
}
