/*
 * Scales the legacy particle emitter once by the character size multiplier. After that, it emits
 * only while the game is unpaused or a level is starting.
 */
using UnityEngine;

public class PauseParticle : MonoBehaviour {
	ParticleEmitter _emitter;
	public void Awake(){
		_emitter = particleEmitter;
		if( _emitter == null ) {
			// Removes only this component, so Update never runs with a null emitter.
			Destroy(this);
			return;
		}
		_emitter.minSize *= CONST.CHARACTER_SIZE_MULTIPLIER;
		_emitter.maxSize *= CONST.CHARACTER_SIZE_MULTIPLIER;
		_emitter.minEnergy *= CONST.CHARACTER_SIZE_MULTIPLIER;
		_emitter.rndVelocity *= CONST.CHARACTER_SIZE_MULTIPLIER;
	}
	public void Update(){
		_emitter.enabled = ! GameLogic.isPause || GameLogic.isStartingLevel ;
	}
}
