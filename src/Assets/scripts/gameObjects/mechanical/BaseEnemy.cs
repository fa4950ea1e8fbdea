/*
 * Base class for enemies. It keeps a static registry of live enemies, tracks health and runs a
 * per-frame update in LateUpdate. That update pauses animation and resumes it at the same
 * position, ticks the status effects, calls the subclass PhaseUpdate and caches the collision box.
 * Slowdown and freeze exclude each other, while poison runs alongside either and deals damage over
 * time. Subclasses supply animName, animLength and the phase logic through the virtual hooks.
 */
using UnityEngine;

public class BaseEnemy : MonoBehaviour
{
	/// <summary>
	/// Registration happens in Awake and removal in OnDestroy, so the static all-effect methods
	/// reach every enemy that exists.
	/// </summary>
	public static System.Collections.ArrayList all = new System.Collections.ArrayList();

	protected const float SIZE = 0.91f;

	protected int _index;

	protected float _health;
	protected float _healthMax;

	protected float[] animLength;
	public Animation anim;

	protected float _curAnimTime;

	protected float _time;

	public SkinnedMeshRenderer smr;
	public SkinnedMeshRenderer[] smrAdd;

	public GameObject slowdownObject;
	public GameObject freezeObject;
	public GameObject freezeDestroyObject;
	public GameObject poisonObject;

	protected float _slowdownTime;
	protected float _freezeTime;
	protected float _poisonTime;

	public AudioClip deathSound;
	public AudioClip attackSound;

	protected ZeroZed _audio;
	protected bool _isEating;

	protected TorreNor.Box _collider = TorreNor.Box.zero;

	public float pointsMul = 1.0f;

	/// <summary>
	/// _currentAnimPos holds the clip time saved at pause. A value of -1 means nothing is saved.
	/// </summary>
	protected int _currentAnim = -1;
	protected float _currentAnimPos = -1;

	/// <summary>
	/// Shared by all enemies. It is true only while poison damage is being applied, so a death
	/// caused by poison does not reset the poison achievement counter.
	/// </summary>
	private static bool poisonAch = false;

	public int GetIndex()
	{
		return _index;
	}

	public static void Add(BaseEnemy enemy)
	{
		// The index is the list size at the moment of adding and is not updated when other enemies
		// are removed.
		enemy._index = all.Count;
		all.Add(enemy);
	}

	public static void Remove(BaseEnemy enemy)
	{
		all.Remove(enemy);
	}

	public virtual void Init()
	{

	}

	public virtual void Awake()
	{
		Add(this);
		// Init runs after registration and before the audio and effect setup.
		Init();

		AddAudio();
		SetDefaultEffect();
		UnsetPoisonEffect();
		
		if (freezeDestroyObject != null)
		{
			// Stopping and clearing here means the burst only plays when a freeze runs out.
			freezeDestroyObject.transform.particleSystem.Stop();
			freezeDestroyObject.transform.particleSystem.Clear();
		}
	}

	public virtual void OnDestroy()
	{
		Remove(this);
	}

	public virtual void Appearance()
	{

	}

	public float health
	{
		get
		{
			return _health;
		}
	}

	public float healthMax
	{
		get
		{
			return _healthMax;
		}
	}

	/// <summary>
	/// Returns the box cached in LateUpdate, which stays zero until the first unpaused frame.
	/// </summary>
	public TorreNor.Box GetCollider()
	{
		return _collider;
	}

	public virtual TorreNor.Box _GetCollider()
	{
		// The box is one cell radius wide, centred on x, and reaches one cell radius up from the
		// enemy's y.
		return new TorreNor.Box(new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y),
							new Vector2(transform.position.x + 0.5f * CONST.CELL_RADIUS, transform.position.y + 1 * CONST.CELL_RADIUS));
	}

	public virtual TorreNor.IntersectResult IsCollision(TorreNor.Circle circle)
	{
		TorreNor.IntersectResult result = TorreNor.IntersectResult.noExist;

		if (CanCollide())
		{
			result = TorreNor.CollisionClass.GetIntersect(circle, GetCollider());
		}

		return result;
	}

	public virtual TorreNor.IntersectResult IsCollision(TorreNor.Segment segment)
	{
		TorreNor.IntersectResult result = TorreNor.IntersectResult.noExist;

		if (CanCollide())
		{
			result = TorreNor.CollisionClass.GetIntersect(segment, GetCollider());
		}

		return result;
	}

	public virtual bool CanCollide()
	{
		return (!_isEating);
	}

	public virtual bool PumpkinCollide(Node node)
	{
		return false;
	}

	protected virtual void StartDeath(bool burn)
	{
		PlaySound(ENEMY_SOUND.DEATH);
		SetDefaultEffect();
		UnsetPoisonEffect();
		
		// A death not caused by poison resets the poison achievement progress, unless the game has
		// ended.
		if (!poisonAch && !GameLogic.isEnd) APvDZ_Progress.ResetParam(ACHIEVEMENT.POISON);
		
		GameLogic.DeathEnemy(GetType(), pointsMul);
	}

	protected virtual void StartAttack()
	{
		PlaySound(ENEMY_SOUND.ATTACK);
	}

	protected virtual string[] animName
	{
		get
		{
			return null;
		}
	}

	protected float PlayAnim(int anim, float time)
	{
		return PlayAnim(anim, time, false);
	}

	/// <summary>
	/// Plays the clip from time and returns the seconds left, so a 2.0 s clip started at 0.5
	/// returns 1.5. A clip length of zero or less logs an error, stops the animation and returns 0.
	/// </summary>
	protected virtual float PlayAnim(int anim, float time, bool blend)
	{
		float res = 0;

		if (this.animLength[anim] > 0)
		{
			if (blend)
			{
			}
			else
			{
				this.anim.Play(animName[anim]);
				this.anim[animName[anim]].time = time;
			}

			_currentAnim = anim;
			res = this.animLength[anim] - time;
		}
		else
		{
			Debug.LogError("NO ANIMATION: " + animName[anim]);
			this.anim.Stop();
			_currentAnim = -1;
		}

		return res;
	}

	public virtual void LateUpdate()
	{
		if (GameLogic.isPause)
		{
			// The negative check makes the save happen once per pause. Later paused frames leave
			// the stored time alone.
			if (anim != null && _currentAnimPos < 0)
			{
				if (_currentAnim >= 0)
				{
					_currentAnimPos = anim[animName[_currentAnim]].time;
				}
				else
				{
					_currentAnimPos = 0;
				}
				anim.Stop();

				if (freezeObject && freezeObject.transform.particleSystem.isPlaying)
				{
					freezeObject.transform.particleSystem.Pause();
				}
			}
		}
		else
		{
			if (anim != null && _currentAnimPos >= 0)
			{
				if (_currentAnim >= 0)
				{
					PlayAnim(_currentAnim, _currentAnimPos);
				}
				_currentAnimPos = -1;
			}

			if (freezeObject && _freezeTime > 0 && !freezeObject.transform.particleSystem.isPlaying)
			{
				freezeObject.transform.particleSystem.Play();
			}

			// GetCoef scales only the phase clock, while effects tick in real frame time.
			_time += Time.deltaTime * GetCoef();

			UpdateEffect(Time.deltaTime);

			if (!_isEating)
			{
				PhaseUpdate();
			}

			// The collider is refreshed last, after the phase logic has moved the enemy.
			_collider = _GetCollider();
		}
	}

	protected virtual void PhaseUpdate()
	{

	}

	protected virtual float GetCoef()
	{
		return 1.0f;
	}

	public void ApplyDamage(float value)
	{
		ApplyDamage(value, false);
	}

	/// <summary>
	/// Ignored once dead or while eating. With healthMax 10, a hit from 6 to 4 crosses half and
	/// calls ChangeState once. A hit from 6 straight to -1 calls StartDeath instead.
	/// </summary>
	public virtual void ApplyDamage(float value, bool burn)
	{
		if (_health <= 0 || _isEating)
			return;

		float oldHealth = _health;

		_health -= value;
		if (_health <= 0)
		{
			StartDeath(burn);
		}
		else if (oldHealth > 0.5f * _healthMax && _health <= 0.5f * _healthMax)
		{
			ChangeState();
		}
	}

	protected virtual void ChangeState()
	{
		if (smr != null)
		{
			// Each renderer gets its own mesh copy, so other enemies that share the mesh keep
			// their UVs.
			Mesh mesh = (Mesh)Instantiate(smr.sharedMesh);
			Vector2[] uv = mesh.uv;
			for (int j = 0; j < uv.Length; ++j)
				uv[j] += Vector2.right * 0.25f;
			mesh.uv = uv;
			smr.sharedMesh = mesh;
		}
		foreach (SkinnedMeshRenderer smr in smrAdd)
		{
			Mesh mesh = (Mesh)Instantiate(smr.sharedMesh);
			Vector2[] uv = mesh.uv;
			for (int j = 0; j < uv.Length; ++j)
				uv[j] += Vector2.right * 0.25f;
			mesh.uv = uv;
			smr.sharedMesh = mesh;
		}
	}

	public static void SlowdownAll()
	{
		foreach (BaseEnemy enemy in all)
		{
			enemy.Slowdown(10);
		}
	}

	public static void FreezeAll()
	{
		foreach (BaseEnemy enemy in all)
		{
			enemy.Freeze(8);
		}
	}

	public static void PoisonAll()
	{
		foreach (BaseEnemy enemy in all)
		{
			enemy.Poison(10);
		}
	}

	protected virtual void UpdateEffect(float deltaTime)
	{
		// The else-if means freeze only counts down while no slowdown is active.
		if (_slowdownTime > 0)
		{
			_slowdownTime -= deltaTime;
			if (_slowdownTime <= 0)
				SetDefaultEffect();
		}
		else if (_freezeTime > 0)
		{
			_freezeTime -= deltaTime;
			if (_freezeTime <= 0)
			{
				if (freezeDestroyObject != null)
				{
					freezeDestroyObject.transform.particleSystem.Play();
				}
				SetDefaultEffect();
			}
		}

		if (_poisonTime > 0)
		{
			_poisonTime -= deltaTime;
			if (_poisonTime <= 0)
				UnsetPoisonEffect();

			poisonAch = (_health > 0);

			// 0.55 health per second, so a 10-second poison deals 5.5 in total.
			ApplyDamage(0.55f * deltaTime);

			if (poisonAch && _health <= 0) APvDZ_Progress.IncParam(ACHIEVEMENT.POISON);
			
			poisonAch = false;
		}
	}

    public virtual void Slowdown(float time)
    {
		// A slowdown is refused while frozen. A repeat call only extends the remaining time to the
		// longer of the two.
		if (time <= 0 || slowdownObject == null || _freezeTime > 0)
			return;

        if (_slowdownTime <= 0)
        {
            _slowdownTime = time;
            SetSlowdownEffect();
        }
        else
        {
			_slowdownTime = Mathf.Max(_slowdownTime, time);
        }
    }

	protected virtual void SetSlowdownEffect()
	{
		slowdownObject.SetActiveRecursively(true);
	}

	public virtual void Freeze(float time)
	{
		if (time <= 0 || freezeObject == null)
			return;

		// The old time is saved because SetDefaultEffect sets _freezeTime to zero. That call also
		// ends any slowdown.
		float oldFreezeTime = _freezeTime;

		SetDefaultEffect();

		if (oldFreezeTime <= 0)
		{
			_freezeTime = time;
		}
		else
		{
			_freezeTime = Mathf.Max(oldFreezeTime, time);
		}

		SetFreezeEffect();
	}

	protected virtual void SetFreezeEffect()
	{
		freezeObject.transform.particleSystem.Play();
	}

	public virtual void Poison(float time)
	{
		if (time <= 0 || poisonObject == null)
			return;

		if (_poisonTime <= 0)
		{
			_poisonTime = time;
			SetPoisonEffect();
		}
		else
		{
			_poisonTime = Mathf.Max(_poisonTime, time);
		}
	}
	
	public virtual void SetPoisonEffect()
	{
		poisonObject.transform.particleSystem.Play();
	}

	public virtual void UnsetPoisonEffect()
	{
		if (poisonObject != null)
			poisonObject.transform.particleSystem.Stop();
		
		_poisonTime = 0;
	}

	protected virtual void SetDefaultEffect()
	{
		_slowdownTime = 0;
		if (slowdownObject)
			slowdownObject.SetActiveRecursively(false);

		_freezeTime = 0;
		if (freezeObject)
		{
			freezeObject.transform.particleSystem.Stop();
			freezeObject.transform.particleSystem.Clear();
		}
	}

	public virtual int GetY()
	{
		return 0;
	}

    private void AddAudio()
    {
        GameObject child = new GameObject("Sound");
        child.transform.parent = transform;
        child.transform.localPosition = Vector3.zero;

        // PlaySound uses the AudioSource on this same child through _audio.audio.
        _audio = child.AddComponent<ZeroZed>();

		AudioSource a = child.AddComponent<AudioSource>();
		a.maxDistance = 20.0f;
		a.rolloffMode = AudioRolloffMode.Linear;
    }

	protected void PlaySound(ENEMY_SOUND sound)
	{
		switch (sound)
		{
			case ENEMY_SOUND.DEATH:
				PlaySound(deathSound);
				break;
			case ENEMY_SOUND.ATTACK:
				PlaySound(attackSound);
				break;
		}
	}

	protected void PlaySound(AudioClip clip)
	{
		if (_audio != null && clip != null)
		{
			_audio.audio.clip = clip;
			_audio.audio.Play();
		}
	}

	public virtual bool CanEat()
	{
		return (!_isEating && _health > 0);
	}

	/// <summary>
	/// After this the enemy takes no damage, cannot collide and skips PhaseUpdate. Nothing in this
	/// class sets _isEating back to false.
	/// </summary>
	public virtual void StartEat()
	{
		_isEating = true;
	}
}
