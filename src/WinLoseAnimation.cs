/*
 * Plays the end-of-level result sequence: a stamp, two counters that count up, and an optional
 * high-score star. Setup stores the totals and arms the first phase, and enabling the object then
 * plays the stamp. Update steps through the stamp, count-up and star phases on elapsed time.
 * Disabling jumps everything to its final state, so the full totals show even if the sequence was
 * cut short.
 */
using UnityEngine;

public class WinLoseAnimation : MonoBehaviour {
	
	WIN_LOSE_PHASE _phase = WIN_LOSE_PHASE.END;
	float _time;
	int _points;
	int _coins;
	bool _isHightScore;
	public Animation stampAnim;
	public Animation hsAnim;
	public ParticleEmitter hsFx;
	
	public IF_Image1x1 stamp;
	public IF_Text[] levelResultText;

	public void Setup (int points, int coins, bool isHightScore) {
		_points = points;
		_coins = coins;
		_isHightScore = isHightScore;
		_time = 0;
		_phase = WIN_LOSE_PHASE.STAMP_START;
		levelResultText[ (int)SCORE_TYPE.COINS ].SetText( LocalizedTexts.values[(int)TEXT_ID.SCORE].values[ (int)Localization_APvDZ.language ] + " : 0" );
		levelResultText[ (int)SCORE_TYPE.POINTS ].SetText( LocalizedTexts.values[(int)TEXT_ID.REWARD].values[ (int)Localization_APvDZ.language ] + " : 0" );
		stamp.SetColor(Color.clear);
	}
	
	public void Update () {
		if (_phase == WIN_LOSE_PHASE.END) return;
		_time += Time.deltaTime;
		switch (_phase) {
		case WIN_LOSE_PHASE.STAMP_START:
			// The stamp image stays clear for 0.33 s, then appears.
			if (_time >= .33f) {
				_time = 0;
				_phase = WIN_LOSE_PHASE.COINS_START;
				stamp.SetColor(Color.white);
			}
			break;
		case WIN_LOSE_PHASE.COINS_START:
			// The counters rise linearly over one second: with 500 points, 0.5 s in shows 250.
			levelResultText[ (int)SCORE_TYPE.COINS ].SetText( LocalizedTexts.values[(int)TEXT_ID.SCORE].values[ (int)Localization_APvDZ.language ] + " : " + ((int)(_time * _points)).ToString() );
			levelResultText[ (int)SCORE_TYPE.POINTS ].SetText( LocalizedTexts.values[(int)TEXT_ID.REWARD].values[ (int)Localization_APvDZ.language ] + " : " + ((int)(_time * _coins)).ToString() );
			if (_time >= 1f) {
				_time = 0;
				// The star phase runs only for a high score when a star animation is assigned;
				// either way the counters are set to their exact totals.
				if (_isHightScore && hsAnim != null) {
					_phase = WIN_LOSE_PHASE.STAR_START;
					hsAnim.gameObject.SetActiveRecursively(true);
					hsAnim.Rewind("star");
					hsAnim.Play();
				} else {
					_phase = WIN_LOSE_PHASE.END;
				}
				levelResultText[ (int)SCORE_TYPE.COINS ].SetText( LocalizedTexts.values[(int)TEXT_ID.SCORE].values[ (int)Localization_APvDZ.language ] + " : " + _points);
				levelResultText[ (int)SCORE_TYPE.POINTS ].SetText( LocalizedTexts.values[(int)TEXT_ID.REWARD].values[ (int)Localization_APvDZ.language ] + " : " + _coins );
			}
			break;
		case WIN_LOSE_PHASE.STAR_START:
			// 0.416 s into the star animation the particles burst and its sound plays.
			if (_time >= .416f) {
				_time = 0;
				_phase = WIN_LOSE_PHASE.END;
				hsFx.Emit();
				hsAnim.audio.Play();
			}
			break;
		}
	}
	
	public void LateUpdate () {
		if (hsAnim != null) {
			Vector3 p = hsAnim.transform.position;
			// Pins the star in front of other objects at z = -9.5 each frame.
			p.z = -9.5f;
			hsAnim.transform.position = p;
		}
	}
	
	public void OnEnable () {
		// The stamp plays only when Setup has just armed the sequence; otherwise a high-score star
		// is shown already at the end of its clip.
		if (_phase == WIN_LOSE_PHASE.STAMP_START) {
			stampAnim.gameObject.active = true;
			stampAnim.Rewind("stamp");
			stampAnim.Play();
			stampAnim.audio.Play();
		} else if (_isHightScore && hsAnim != null) {
			hsAnim.gameObject.SetActiveRecursively(true);
			hsAnim["star"].time = hsAnim["star"].length;
		}
	}

	public void OnDisable () {
		// Writes the final totals and ends the sequence, so the next enable shows the finished
		// state unless Setup runs again.
		levelResultText[ (int)SCORE_TYPE.COINS ].SetText( LocalizedTexts.values[(int)TEXT_ID.SCORE].values[ (int)Localization_APvDZ.language ] + " : " + _points);
		levelResultText[ (int)SCORE_TYPE.POINTS ].SetText( LocalizedTexts.values[(int)TEXT_ID.REWARD].values[ (int)Localization_APvDZ.language ] + " : " + _coins );
		stamp.SetColor(Color.white);
		if (stampAnim != null) stampAnim.gameObject.active = false;
		_phase = WIN_LOSE_PHASE.END;
		if (hsAnim != null) {
			hsAnim.gameObject.SetActiveRecursively(false);
			hsFx.ClearParticles();
		}
	}
}
