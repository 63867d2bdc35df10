/*
 * Keeps a per-player snapshot of XInput pad state and answers button, stick and connection queries
 * from it. InputSystem.Update polls GamePad.GetState for every slot and hands each result to that
 * slot's PlayerGamePadState. That object shifts its last snapshot into a previous one, so a press
 * or release edge is a comparison of current against previous. Every query first requires
 * Initialize to have run and the index to be in range, and button and axis queries also require
 * the slot to be active. The static ...Main wrappers forward to Instance and fall back to false or
 * 0 when there is none.
 */
using UnityEngine;

using XInputDotNetPure;

using System.Collections.Generic;

/// <summary>
/// Holds two consecutive pad snapshots; every getter only reads them, so their answers change only
/// when SetCurrentState is called.
/// </summary>
public class PlayerGamePadState
{
	/// <summary>
	/// Latest snapshot, read by the held-button, stick and isConnected getters.
	/// </summary>
	private XInputDotNetPure.GamePadState		m_CurrentGamePadState;
	/// <summary>
	/// Snapshot stored one SetCurrentState call earlier; only the edge getters and the prev stick
	/// values read it.
	/// </summary>
	private XInputDotNetPure.GamePadState		m_PrevGamePadState;

	/// <summary>
	/// Down getters are true for one snapshot only: the button must read Pressed now and Released
	/// in the previous snapshot. A button held across two updates reads Pressed in both, so these
	/// return false.
	/// </summary>
	public bool isAButtonDown { get { return (m_CurrentGamePadState.Buttons.A == XInputDotNetPure.ButtonState.Pressed && m_PrevGamePadState.Buttons.A == XInputDotNetPure.ButtonState.Released); } }
	public bool isBButtonDown { get { return (m_CurrentGamePadState.Buttons.B == XInputDotNetPure.ButtonState.Pressed && m_PrevGamePadState.Buttons.B == XInputDotNetPure.ButtonState.Released); } }
	public bool isXButtonDown { get { return (m_CurrentGamePadState.Buttons.X == XInputDotNetPure.ButtonState.Pressed && m_PrevGamePadState.Buttons.X == XInputDotNetPure.ButtonState.Released); } }
	public bool isYButtonDown { get { return (m_CurrentGamePadState.Buttons.Y == XInputDotNetPure.ButtonState.Pressed && m_PrevGamePadState.Buttons.Y == XInputDotNetPure.ButtonState.Released); } }
	public bool isStartButtonDown { get { return (m_CurrentGamePadState.Buttons.Start == XInputDotNetPure.ButtonState.Pressed && m_PrevGamePadState.Buttons.Start == XInputDotNetPure.ButtonState.Released); } }
	public bool isBackButtonDown { get { return (m_CurrentGamePadState.Buttons.Back == XInputDotNetPure.ButtonState.Pressed && m_PrevGamePadState.Buttons.Back == XInputDotNetPure.ButtonState.Released); } }
	public bool isUpArrowButtonDown { get { return (m_CurrentGamePadState.DPad.Up == XInputDotNetPure.ButtonState.Pressed && m_PrevGamePadState.DPad.Up == XInputDotNetPure.ButtonState.Released); } }
	public bool isDownArrowButtonDown { get { return (m_CurrentGamePadState.DPad.Down == XInputDotNetPure.ButtonState.Pressed && m_PrevGamePadState.DPad.Down == XInputDotNetPure.ButtonState.Released); } }
	public bool isLeftArrowButtonDown { get { return (m_CurrentGamePadState.DPad.Left == XInputDotNetPure.ButtonState.Pressed && m_PrevGamePadState.DPad.Left == XInputDotNetPure.ButtonState.Released); } }
	public bool isRightArrowButtonDown { get { return (m_CurrentGamePadState.DPad.Right == XInputDotNetPure.ButtonState.Pressed && m_PrevGamePadState.DPad.Right == XInputDotNetPure.ButtonState.Released); } }
	
	/// <summary>
	/// Up getters mirror the Down ones: Released now after Pressed in the previous snapshot.
	/// </summary>
	public bool isAButtonUp { get { return (m_CurrentGamePadState.Buttons.A == XInputDotNetPure.ButtonState.Released && m_PrevGamePadState.Buttons.A == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isBButtonUp { get { return (m_CurrentGamePadState.Buttons.B == XInputDotNetPure.ButtonState.Released && m_PrevGamePadState.Buttons.B == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isXButtonUp { get { return (m_CurrentGamePadState.Buttons.X == XInputDotNetPure.ButtonState.Released && m_PrevGamePadState.Buttons.X == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isYButtonUp { get { return (m_CurrentGamePadState.Buttons.Y == XInputDotNetPure.ButtonState.Released && m_PrevGamePadState.Buttons.Y == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isStartButtonUp { get { return (m_CurrentGamePadState.Buttons.Start == XInputDotNetPure.ButtonState.Released && m_PrevGamePadState.Buttons.Start == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isBackButtonUp { get { return (m_CurrentGamePadState.Buttons.Back == XInputDotNetPure.ButtonState.Released && m_PrevGamePadState.Buttons.Back == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isUpArrowButtonUp { get { return (m_CurrentGamePadState.DPad.Up == XInputDotNetPure.ButtonState.Released && m_PrevGamePadState.DPad.Up == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isDownArrowButtonUp { get { return (m_CurrentGamePadState.DPad.Down == XInputDotNetPure.ButtonState.Released && m_PrevGamePadState.DPad.Down == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isLeftArrowButtonUp { get { return (m_CurrentGamePadState.DPad.Left == XInputDotNetPure.ButtonState.Released && m_PrevGamePadState.DPad.Left == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isRightArrowButtonUp { get { return (m_CurrentGamePadState.DPad.Right == XInputDotNetPure.ButtonState.Released && m_PrevGamePadState.DPad.Right == XInputDotNetPure.ButtonState.Pressed); } }
	
	/// <summary>
	/// Held getters look only at the current snapshot, so they stay true for as long as the button
	/// is pressed.
	/// </summary>
	public bool isAButton { get { return (m_CurrentGamePadState.Buttons.A == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isBButton { get { return (m_CurrentGamePadState.Buttons.B == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isXButton { get { return (m_CurrentGamePadState.Buttons.X == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isYButton { get { return (m_CurrentGamePadState.Buttons.Y == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isStartButton { get { return (m_CurrentGamePadState.Buttons.Start == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isBackButton { get { return (m_CurrentGamePadState.Buttons.Back == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isUpArrowButton { get { return (m_CurrentGamePadState.DPad.Up == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isDownArrowButton { get { return (m_CurrentGamePadState.DPad.Down == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isLeftArrowButton { get { return (m_CurrentGamePadState.DPad.Left == XInputDotNetPure.ButtonState.Pressed); } }
	public bool isRightArrowButton { get { return (m_CurrentGamePadState.DPad.Right == XInputDotNetPure.ButtonState.Pressed); } }
	
	/// <summary>
	/// Stick values are passed through as the library reports them; no dead zone is applied here.
	/// </summary>
	public Vector2 leftThumbStickValue { get { return new Vector2(m_CurrentGamePadState.ThumbSticks.Left.X, m_CurrentGamePadState.ThumbSticks.Left.Y); } }
	public Vector2 rightThumbStickValue { get { return new Vector2(m_CurrentGamePadState.ThumbSticks.Right.X, m_CurrentGamePadState.ThumbSticks.Right.Y); } }
	/// <summary>
	/// Previous stick values let a caller see a stick crossing a threshold, as the controller
	/// selection page does with its 0.9 test.
	/// </summary>
	public Vector2 prevLeftThumbStickValue { get { return new Vector2(m_PrevGamePadState.ThumbSticks.Left.X, m_PrevGamePadState.ThumbSticks.Left.Y); } }
	public Vector2 prevRightThumbStickValue { get { return new Vector2(m_PrevGamePadState.ThumbSticks.Right.X, m_PrevGamePadState.ThumbSticks.Right.Y); } }

	public bool isConnected { get { return m_CurrentGamePadState.IsConnected; } }
	/// <summary>
	/// Connection edges follow the same current-versus-previous rule as the buttons, so each is
	/// true for one snapshot only.
	/// </summary>
	public bool isJustConnected { get { return (m_CurrentGamePadState.IsConnected && !m_PrevGamePadState.IsConnected); } }
	public bool isJustDisconnected { get { return (!m_CurrentGamePadState.IsConnected && m_PrevGamePadState.IsConnected); } }

	/// <summary>
	/// Current moves into previous before the new state is stored. Calling this twice between reads
	/// would lose an edge, because the first new state becomes the previous one before anything
	/// reads it.
	/// </summary>
	public void SetCurrentState(GamePadState i_State)
	{
		m_PrevGamePadState = m_CurrentGamePadState;
		m_CurrentGamePadState = i_State;
	}
}

/// <summary>
/// Per-slot polling and query front end; nothing answers until Initialize has built the per-slot
/// lists.
/// </summary>
public class InputSystem : Singleton<InputSystem>
{
	/// <summary>
	/// Slot count: 4 until Initialize replaces it. It bounds every loop and every index check.
	/// </summary>
	private int						m_MaxPlayerCount = 4;

	/// <summary>
	/// Set once by Initialize; Check() and Check(int) gate every query on it.
	/// </summary>
	private bool					m_Initialized;

	/// <summary>
	/// Indexed by player slot, one entry for each slot from 0 to m_MaxPlayerCount - 1; entries are
	/// created once and reused every Update.
	/// </summary>
	private List<PlayerGamePadState>m_PlayerGamePadStates;
	/// <summary>
	/// Parallel to m_PlayerGamePadStates and filled with true, so every slot starts active.
	/// </summary>
	private List<bool>				m_PlayerActiveFlags;

	/// <summary>
	/// True only when an instance exists and it has been initialized.
	/// </summary>
	public static bool				initializedMain { get { return (Instance != null && Instance.initialized); } } 

	/// <summary>
	/// Does nothing when there is no instance; the default of 4 slots is passed on to Initialize.
	/// </summary>
	public static void InitializeMain(int i_MaxPlayerCount = 4)
	{
		if (Instance != null)
		{
			Instance.Initialize(i_MaxPlayerCount);
		}
	}

	public static void SetAllPlayersActiveMain(bool i_Active)
	{
		if (Instance != null)
		{
			Instance.SetAllPlayersActive(i_Active);
		}
	}

	public static void SetPlayerActiveMain(int i_PlayerIndex, bool i_Active)
	{
		if (Instance != null)
		{
			Instance.SetPlayerActive(i_PlayerIndex, i_Active);
		}
	}
	
	/// <summary>
	/// Like the other ...Main wrappers, this returns false or 0 when there is no instance, so
	/// callers need no null check of their own.
	/// </summary>
	public static bool IsConnectedMain(int i_PlayerIndex)
	{
		if (Instance != null)
		{
			return Instance.IsConnected(i_PlayerIndex);
		}

		return false;
	}
	
	public static bool IsJustConnectedMain(int i_PlayerIndex)
	{
		if (Instance != null)
		{
			return Instance.IsJustConnected(i_PlayerIndex);
		}
		
		return false;
	}

	public static bool IsJustDisonnectedMain(int i_PlayerIndex)
	{
		if (Instance != null)
		{
			return Instance.IsJustDisconnected(i_PlayerIndex);
		}
		
		return false;
	}

	/// <summary>
	/// Player-specific forms: an uninitialized system, an out-of-range index and an inactive slot
	/// all give false rather than an error.
	/// </summary>
	public static bool GetButtonDownMain(int i_PlayerIndex, InputSystemButton i_Button)
	{
		if (Instance != null)
		{
			return Instance.GetButtonDown(i_PlayerIndex, i_Button);
		}
		
		return false;
	}
	
	public static bool GetButtonUpMain(int i_PlayerIndex, InputSystemButton i_Button)
	{
		if (Instance != null)
		{
			return Instance.GetButtonUp(i_PlayerIndex, i_Button);
		}
		
		return false;
	}
	
	public static bool GetButtonMain(int i_PlayerIndex, InputSystemButton i_Button)
	{
		if (Instance != null)
		{
			return Instance.GetButton(i_PlayerIndex, i_Button);
		}
		
		return false;
	}

	/// <summary>
	/// A rejected query returns 0, so a missing or inactive player looks like a centred stick.
	/// </summary>
	public static float GetAxisMain(int i_PlayerIndex, InputSystemAxis i_Axis)
	{
		if (Instance != null)
		{
			return Instance.GetAxis(i_PlayerIndex, i_Axis);
		}
		
		return 0.0f;
	}

	/// <summary>
	/// Reads the snapshot from before the latest Update, with the same 0 fallback.
	/// </summary>
	public static float GetPrevAxisMain(int i_PlayerIndex, InputSystemAxis i_Axis)
	{
		if (Instance != null)
		{
			return Instance.GetPrevAxis(i_PlayerIndex, i_Axis);
		}
		
		return 0.0f;
	}

	/// <summary>
	/// Index-free forms ask every slot and answer true if any active slot reports the button.
	/// </summary>
	public static bool GetButtonDownMain(InputSystemButton i_Button)
	{
		if (Instance != null)
		{
			return Instance.GetButtonDown(i_Button);
		}
		
		return false;
	}
	
	public static bool GetButtonUpMain(InputSystemButton i_Button)
	{
		if (Instance != null)
		{
			return Instance.GetButtonUp(i_Button);
		}
		
		return false;
	}
	
	public static bool GetButtonMain(InputSystemButton i_Button)
	{
		if (Instance != null)
		{
			return Instance.GetButton(i_Button);
		}

		return false;
	}

	public bool						initialized   { get { return m_Initialized; } }
	public int						maxPlayerCount { get { return m_MaxPlayerCount; } }


	/// <summary>
	/// Every slot is polled, active or not, so re-activating a slot does not compare against an old
	/// previous snapshot.
	/// </summary>
	private void Update()
	{
		// Before Initialize there are no state lists, so polling is skipped.
		if (!Check())
		{
			return;
		}

		for (int Counter = 0; Counter < m_MaxPlayerCount; ++Counter)
		{
			PlayerGamePadState State = GetPlayerGamePadState(Counter);
			
			if (State != null)
			{
				// The loop index is cast straight to the library's PlayerIndex, so slot n reads
				// PlayerIndex value n.
				GamePadState GamepadState = GamePad.GetState(((PlayerIndex)Counter));
				
				// One SetCurrentState per slot per Update is what makes each Down/Up edge last
				// exactly one Update.
				State.SetCurrentState(GamepadState);
			}
		}
	}

	/// <summary>
	/// Only the first call has any effect; later calls return early even when they pass a different
	/// count.
	/// </summary>
	public void Initialize(int i_MaxPlayerCount = 4)
	{
		if (m_Initialized)
		{
			return;
		}

		// Clamps to at least one slot: 0 and -3 both become 1.
		m_MaxPlayerCount = Mathf.Max(1, i_MaxPlayerCount);

		m_PlayerGamePadStates = new List<PlayerGamePadState>();
		m_PlayerActiveFlags = new List<bool>();
		
		// Both lists get one entry per slot in the same order, so an index valid for one is valid
		// for the other.
		for (int Counter = 0; Counter < m_MaxPlayerCount; ++Counter)
		{
			PlayerGamePadState State = new PlayerGamePadState();
			
			m_PlayerGamePadStates.Add(State);
			m_PlayerActiveFlags.Add(true);
		}

		// Set last, so the Check gates stay closed until both lists are fully built.
		m_Initialized = true;
	}

	/// <summary>
	/// Before Initialize this returns without changing any flag.
	/// </summary>
	public void SetAllPlayersActive(bool i_Active)
	{
		if (!Check())
		{
			return;
		}
		
		for (int Counter = 0; Counter < m_MaxPlayerCount; ++Counter)
		{
			SetPlayerActive(Counter, i_Active);
		}
	}

	/// <summary>
	/// An out-of-range index is ignored without error.
	/// </summary>
	public void SetPlayerActive(int i_PlayerIndex, bool i_Active)
	{
		if (!Check(i_PlayerIndex))
		{
			return;
		}

		m_PlayerActiveFlags[i_PlayerIndex] = i_Active;
	}

	/// <summary>
	/// Connection queries ignore the active flag, so an inactive slot still reports its pad as
	/// connected.
	/// </summary>
	public bool IsConnected(int i_PlayerIndex)
	{
		if (!Check(i_PlayerIndex))
		{
			return false;
		}
		
		PlayerGamePadState State = GetPlayerGamePadState(i_PlayerIndex);
		if (State == null)
		{
			return false;
		}
		
		return State.isConnected;
	}

	/// <summary>
	/// True only for the Update in which the pad went from disconnected to connected.
	/// </summary>
	public bool IsJustConnected(int i_PlayerIndex)
	{
		if (!Check(i_PlayerIndex))
		{
			return false;
		}
		
		PlayerGamePadState State = GetPlayerGamePadState(i_PlayerIndex);
		if (State == null)
		{
			return false;
		}
		
		return State.isJustConnected;
	}

	public bool IsJustDisconnected(int i_PlayerIndex)
	{
		if (!Check(i_PlayerIndex))
		{
			return false;
		}
		
		PlayerGamePadState State = GetPlayerGamePadState(i_PlayerIndex);
		if (State == null)
		{
			return false;
		}
		
		return State.isJustDisconnected;
	}

	/// <summary>
	/// Rejects uninitialized, out-of-range and inactive slots before reading. The chain then maps
	/// the enum value to one Down getter, and a value without a branch returns false.
	/// </summary>
	public bool GetButtonDown(int i_PlayerIndex, InputSystemButton i_Button)
	{
		if (!Check(i_PlayerIndex) || !IsPlayerActive(i_PlayerIndex))
		{
			return false;
		}

		PlayerGamePadState State = GetPlayerGamePadState(i_PlayerIndex);
		if (State == null)
		{
			return false;
		}

		if (i_Button == InputSystemButton.A)
		{
			return State.isAButtonDown;
		}
		else if (i_Button == InputSystemButton.B)
		{
			return State.isBButtonDown;
		}
		else if (i_Button == InputSystemButton.X)
		{
			return State.isXButtonDown;
		}
		else if (i_Button == InputSystemButton.Y)
		{
			return State.isYButtonDown;
		}
		else if (i_Button == InputSystemButton.Start)
		{
			return State.isStartButtonDown;
		}
		else if (i_Button == InputSystemButton.Back)
		{
			return State.isBackButtonDown;
		}
		else if (i_Button == InputSystemButton.UpArrow)
		{
			return State.isUpArrowButtonDown;
		}
		else if (i_Button == InputSystemButton.DownArrow)
		{
			return State.isDownArrowButtonDown;
		}
		else if (i_Button == InputSystemButton.LeftArrow)
		{
			return State.isLeftArrowButtonDown;
		}
		else if (i_Button == InputSystemButton.RightArrow)
		{
			return State.isRightArrowButtonDown;
		}

		return false;
	}
	
	/// <summary>
	/// Same mapping as GetButtonDown, but to the Up getters; each is true for one Update after the
	/// release.
	/// </summary>
	public bool GetButtonUp(int i_PlayerIndex, InputSystemButton i_Button)
	{
		if (!Check(i_PlayerIndex) || !IsPlayerActive(i_PlayerIndex))
		{
			return false;
		}

		PlayerGamePadState State = GetPlayerGamePadState(i_PlayerIndex);
		if (State == null)
		{
			return false;
		}

		if (i_Button == InputSystemButton.A)
		{
			return State.isAButtonUp;
		}
		else if (i_Button == InputSystemButton.B)
		{
			return State.isBButtonUp;
		}
		else if (i_Button == InputSystemButton.X)
		{
			return State.isXButtonUp;
		}
		else if (i_Button == InputSystemButton.Y)
		{
			return State.isYButtonUp;
		}
		else if (i_Button == InputSystemButton.Start)
		{
			return State.isStartButtonUp;
		}
		else if (i_Button == InputSystemButton.Back)
		{
			return State.isBackButtonUp;
		}
		else if (i_Button == InputSystemButton.UpArrow)
		{
			return State.isUpArrowButtonUp;
		}
		else if (i_Button == InputSystemButton.DownArrow)
		{
			return State.isDownArrowButtonUp;
		}
		else if (i_Button == InputSystemButton.LeftArrow)
		{
			return State.isLeftArrowButtonUp;
		}
		else if (i_Button == InputSystemButton.RightArrow)
		{
			return State.isRightArrowButtonUp;
		}

		return false;
	}

	/// <summary>
	/// Same mapping again, to the held getters, which read only the current snapshot.
	/// </summary>
	public bool GetButton(int i_PlayerIndex, InputSystemButton i_Button)
	{
		if (!Check(i_PlayerIndex) || !IsPlayerActive(i_PlayerIndex))
		{
			return false;
		}

		PlayerGamePadState State = GetPlayerGamePadState(i_PlayerIndex);
		if (State == null)
		{
			return false;
		}

		if (i_Button == InputSystemButton.A)
		{
			return State.isAButton;
		}
		else if (i_Button == InputSystemButton.B)
		{
			return State.isBButton;
		}
		else if (i_Button == InputSystemButton.X)
		{
			return State.isXButton;
		}
		else if (i_Button == InputSystemButton.Y)
		{
			return State.isYButton;
		}
		else if (i_Button == InputSystemButton.Start)
		{
			return State.isStartButton;
		}
		else if (i_Button == InputSystemButton.Back)
		{
			return State.isBackButton;
		}
		else if (i_Button == InputSystemButton.UpArrow)
		{
			return State.isUpArrowButton;
		}
		else if (i_Button == InputSystemButton.DownArrow)
		{
			return State.isDownArrowButton;
		}
		else if (i_Button == InputSystemButton.LeftArrow)
		{
			return State.isLeftArrowButton;
		}
		else if (i_Button == InputSystemButton.RightArrow)
		{
			return State.isRightArrowButton;
		}
		
		return false;
	}

	/// <summary>
	/// Inactive slots read 0 on every axis, the same as a centred stick; an axis value without a
	/// branch also returns 0.
	/// </summary>
	public float GetAxis(int i_PlayerIndex, InputSystemAxis i_Axis)
	{
		if (!Check(i_PlayerIndex) || !IsPlayerActive(i_PlayerIndex))
		{
			return 0.0f;
		}

		PlayerGamePadState State = GetPlayerGamePadState(i_PlayerIndex);
		if (State == null)
		{
			return 0.0f;
		}

		if (i_Axis == InputSystemAxis.LeftStickX)
		{
			return State.leftThumbStickValue.x;
		}
		else if (i_Axis == InputSystemAxis.LeftStickY)
		{
			return State.leftThumbStickValue.y;
		}
		else if (i_Axis == InputSystemAxis.RightStickX)
		{
			return State.rightThumbStickValue.x;
		}
		else if (i_Axis == InputSystemAxis.RightStickY)
		{
			return State.rightThumbStickValue.y;
		}

		return 0.0f;
	}

	/// <summary>
	/// Combined with GetAxis this exposes a threshold crossing: previous 0.5 and current 0.95 show
	/// the stick passing 0.9 during the latest Update.
	/// </summary>
	public float GetPrevAxis(int i_PlayerIndex, InputSystemAxis i_Axis)
	{
		if (!Check(i_PlayerIndex) || !IsPlayerActive(i_PlayerIndex))
		{
			return 0.0f;
		}
		
		PlayerGamePadState State = GetPlayerGamePadState(i_PlayerIndex);
		if (State == null)
		{
			return 0.0f;
		}
		
		if (i_Axis == InputSystemAxis.LeftStickX)
		{
			return State.prevLeftThumbStickValue.x;
		}
		else if (i_Axis == InputSystemAxis.LeftStickY)
		{
			return State.prevLeftThumbStickValue.y;
		}
		else if (i_Axis == InputSystemAxis.RightStickX)
		{
			return State.prevRightThumbStickValue.x;
		}
		else if (i_Axis == InputSystemAxis.RightStickY)
		{
			return State.prevRightThumbStickValue.y;
		}
		
		return 0.0f;
	}

	/// <summary>
	/// Stops at the first slot that reports the button, so the result does not say which player
	/// pressed it. Inactive slots add nothing, because the per-player form returns false for them.
	/// </summary>
	public bool GetButtonDown(InputSystemButton i_Button)
	{
		if (!Check())
		{
			return false;
		}

		for (int Counter = 0; Counter < m_MaxPlayerCount; ++Counter)
		{
			if (GetButtonDown(Counter, i_Button))
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Same any-slot rule as the index-free GetButtonDown, applied to release edges.
	/// </summary>
	public bool GetButtonUp(InputSystemButton i_Button)
	{
		if (!Check())
		{
			return false;
		}
		
		for (int Counter = 0; Counter < m_MaxPlayerCount; ++Counter)
		{
			if (GetButtonUp(Counter, i_Button))
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Same any-slot rule, applied to held buttons.
	/// </summary>
	public bool GetButton(InputSystemButton i_Button)
	{
		if (!Check())
		{
			return false;
		}
		
		for (int Counter = 0; Counter < m_MaxPlayerCount; ++Counter)
		{
			if (GetButton(Counter, i_Button))
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Returns null only when Check(int) fails, so a caller that already passed Check(int) always
	/// gets an entry.
	/// </summary>
	private PlayerGamePadState GetPlayerGamePadState(int i_PlayerIndex)
	{
		if (Check(i_PlayerIndex))
		{
			return m_PlayerGamePadStates[i_PlayerIndex];
		}

		return null;
	}

	private bool Check()
	{
		return m_Initialized;
	}
	
	/// <summary>
	/// Valid indices run from 0 to m_MaxPlayerCount - 1: with 4 slots, 3 is accepted and 4 is
	/// rejected.
	/// </summary>
	private bool Check(int i_PlayerIndex)
	{
		return (m_Initialized && (i_PlayerIndex >= 0 && i_PlayerIndex < m_MaxPlayerCount));
	}
	
	/// <summary>
	/// Out-of-range and uninitialized cases count as inactive.
	/// </summary>
	private bool IsPlayerActive(int i_PlayerIndex)
	{
		if (!Check(i_PlayerIndex))
		{
			return false;
		}
		
		return m_PlayerActiveFlags[i_PlayerIndex];
	}
}
