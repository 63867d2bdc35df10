/*
 * Drives both rumble motors of the pad in the sibling PlayerInputComponent's slot, resending
 * m_RumbleIntensity every FixedUpdate. A non-negative duration counts down by fixedDeltaTime and
 * stops the rumble when it reaches zero. A negative duration runs until StopVibration, which
 * OnDisable also calls.
 */
using UnityEngine;

using XInputDotNetPure;

[RequireComponent(typeof(PlayerInputComponent))]
public class RumbleComponent : MonoBehaviour
{
	[SerializeField]
	private float				m_RumbleIntensity;
	[SerializeField]
	private float				m_RumbleIntensityDuration = -1.0f;
	[SerializeField]
	private bool				m_RumbleTimerIsActive;

	private PlayerInputComponent m_InputComponent;

	private void Awake()
	{
		m_InputComponent = GetComponent<PlayerInputComponent>();
	}
	
	private void OnEnable()
	{
	}
	
	private void OnDisable()
	{
		StopVibration();
	}

	private void FixedUpdate()
	{
		if (m_RumbleTimerIsActive)
		{
			// Example: 0.05 s in 0.02 s steps goes 0.03, 0.01, 0 and stops on the third step. A
			// duration of 0 stops on the first step, before any rumble is sent.
			m_RumbleIntensityDuration = Mathf.Max(0.0f, (m_RumbleIntensityDuration - Time.fixedDeltaTime));
			m_RumbleTimerIsActive = (m_RumbleIntensityDuration > 0.0f);
			if (!m_RumbleTimerIsActive)
			{
				StopVibration();
			}
		}

		// Sent every step, so a changed intensity takes effect on the next FixedUpdate.
		GamePad.SetVibration((PlayerIndex)m_InputComponent.playerIndex, m_RumbleIntensity, m_RumbleIntensity);
	}

	public void SetRumbleIntensity(float InIntensity, float InDuration = -1.0f)
	{
		m_RumbleIntensity = InIntensity;
		m_RumbleIntensityDuration = InDuration;
		m_RumbleTimerIsActive = (InDuration >= 0.0f);
	}

	public void StopVibration()
	{
		m_RumbleIntensity = 0.0f;
		m_RumbleIntensityDuration = 0.0f;
		m_RumbleTimerIsActive = false;

		Internal_StopVibration();
	}

	private void Internal_StopVibration()
	{
		GamePad.SetVibration((PlayerIndex)m_InputComponent.playerIndex, 0.0f, 0.0f);
	}
}
