/*
 * Turns one pad slot's left stick and A button into a direction and an action flag each Update,
 * read through InputSystem's static wrappers.
 */
using System;

using UnityEngine;

using XInputDotNetPure;

public class PlayerInputComponent : InputComponent
{
	[SerializeField]
	private bool		m_InputEnabled = true;
	private Vector2 	m_Direction = Vector2.zero;

	[SerializeField]
	private int			m_PlayerIndex;

	[SerializeField, Range(0.0f, 1.0f)]
	private float		m_DeadZone = 0.15f;

	private GamePadState	m_PrevState;
	private bool			m_Action;

	public int			playerIndex { get { return m_PlayerIndex; } }

	public override bool inputEnabled { get { return m_InputEnabled; } set { m_InputEnabled = value; } }

	public override Vector2 direction { get { return m_Direction; } }
	
	public override bool action { get { return m_Action; } }

	public void SetPlayerIndex(int i_PlayerIndex)
	{
		m_PlayerIndex = i_PlayerIndex;
	}

	private void Update()
	{
		// A disabled component or an unplugged pad clears both outputs, so no stale value carries
		// over.
		if (!m_InputEnabled || !InputSystem.IsConnectedMain(m_PlayerIndex))
		{
			m_Direction = Vector2.zero;
			m_Action = false;
			return;
		}

		float X = InputSystem.GetAxisMain(m_PlayerIndex, InputSystemAxis.LeftStickX);
		float Y = InputSystem.GetAxisMain(m_PlayerIndex, InputSystemAxis.LeftStickY);
		
		m_Direction = new Vector2(X, Y);
		
		// A stick shorter than m_DeadZone reads as zero: (0.1, 0.1) has length about 0.14, below
		// the default 0.15.
		if ( m_Direction.magnitude < m_DeadZone )
		{
			m_Direction = Vector2.zero;
		}

		// Edge-triggered: true only in the Update where A goes down.
		m_Action = InputSystem.GetButtonDownMain(m_PlayerIndex, InputSystemButton.A);
	}
}
