/*
 * Moves the object by step along its local x each frame and emits one particle there, so the
 * particles form a trail behind it. Arrow keys or the held button flags turn it about y at 200
 * degrees per unscaled second, which still works after Awake passes 0 to X.SetTimeScale. In
 * LateUpdate every live particle's lifetime and size are rewritten. Unless eat is counting down,
 * the particle at index 0 is dropped, so the length holds steady. Space or Spawn sets eat to 50,
 * which gives 50 frames of growth.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class Fkinpartika : MonoBehaviour
{
	private ParticleSystem m_System;

	private ParticleSystem.Particle[] m_Particles;

	private ParticleSystem.Particle[] tmp_Particles;

	private int eat;

	private bool init;

	private float step = 0.3f;

	private float size = 1f;

	private bool turnLeft;

	private bool turnRight;

	private void Awake()
	{
		// Fixed at 1000 entries. RemoveLastParticle copies no more than this many particles.
		tmp_Particles = new ParticleSystem.Particle[1000];
		Application.targetFrameRate = 60;
		X.SetTimeScale(0f);
		InitializeIfNeeded();
		// InitializeIfNeeded already runs InitHad when it allocates the buffer, and that sets
		// init. This branch adds the 10 starting particles only when no allocation happened.
		if (!init)
		{
			InitHad();
		}
	}

	private void Update()
	{
		if (Input.GetKey(KeyCode.LeftArrow) || turnLeft)
		{
			transform.Rotate(0f, -Time.unscaledDeltaTime * 200f, 0f);
		}
		if (Input.GetKey(KeyCode.RightArrow) || turnRight)
		{
			transform.Rotate(0f, Time.unscaledDeltaTime * 200f, 0f);
		}
		if (Input.GetKeyDown(KeyCode.Space))
		{
			eat = 50;
		}
		transform.Translate(step, 0f, 0f);
		m_System.Emit(1);
	}

	private void InitHad()
	{
		for (int i = 0; i < 10; i++)
		{
			transform.Translate(step, 0f, 0f);
			m_System.Emit(1);
		}
		init = true;
	}

	private void LateUpdate()
	{
		int particles = m_System.GetParticles(m_Particles);
		// Size grows with the count, so 100 particles give a size of 1.5.
		size = 1f + particles * 0.005f;
		for (int i = 0; i < particles; i++)
		{
			// Lifetime follows a sawtooth with a period of 20. With 30 particles and i=0, 1.5 gives
			// 0.5.
			float lifetime = (particles - i) * 0.05f;
			lifetime = 1f - Mathf.Abs(lifetime - (int)lifetime);
			m_Particles[i].lifetime = lifetime;
			m_Particles[i].startSize = size;
		}
		// While eat counts down, every particle is written back, so each frame's emitted particle
		// adds to the length.
		if (eat > 0)
		{
			eat--;
			m_System.SetParticles(m_Particles, particles);
		}
		else
		{
			RemoveLastParticle();
			// Writes one fewer particle than was read, from the shifted copy, so index 0 is
			// dropped. This balances the one particle emitted in each Update.
			m_System.SetParticles(tmp_Particles, particles - 1);
		}
	}

	private void InitializeIfNeeded()
	{
		if (m_System == null)
		{
			m_System = GetComponent<ParticleSystem>();
		}
		// Reallocates when maxParticles exceeds the buffer, so GetParticles can return every live
		// particle.
		if (m_Particles == null || m_Particles.Length < m_System.maxParticles)
		{
			m_Particles = new ParticleSystem.Particle[m_System.maxParticles];
			InitHad();
		}
	}

	private void RemoveLastParticle()
	{
		// Shifts each particle down one slot. The loop stops at the shorter of the two buffers.
		for (int i = 0; i < tmp_Particles.Length && i + 1 < m_Particles.Length; i++)
		{
			tmp_Particles[i] = m_Particles[i + 1];
		}
	}

	/// <summary>
	/// The turn flags stay set between the click and release calls, and Update combines them with
	/// the arrow keys.
	/// </summary>
	public void TurnLeftClicked()
	{
		turnLeft = true;
	}

	public void TurnLeftReleased()
	{
		turnLeft = false;
	}

	public void TurnRightClicked()
	{
		turnRight = true;
	}

	public void TurnRightReleased()
	{
		turnRight = false;
	}

	/// <summary>
	/// Has the same effect as pressing space.
	/// </summary>
	public void Spawn()
	{
		eat = 50;
	}
}
