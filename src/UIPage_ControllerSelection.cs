/*
 * Lets four pads move their icons from a centre column into two slot pairs by flicking the left
 * stick. m_AssignedPad maps each slot to a player index, with -1 for an empty slot. From the
 * centre, a flick left takes slot 0 or 1 and a flick right takes slot 2 or 3. A flick the other
 * way from a taken slot sends the icon back to its starting row. The start button shows once slots
 * 2 and 3 and at least one of slots 0 and 1 are taken.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPage_ControllerSelection : UIPage
{	
	[Header("Widgets")]
	[SerializeField] private Image[]		m_PadImages;
	[SerializeField] private RectTransform[]m_PadPlPos;
	[SerializeField] private Image m_StartButton;

	private int[]			m_AssignedPad = new int[4];
	
	private bool			m_PadsSelected;

	public int[] AssignedPad
	{
		get { return m_AssignedPad; }
	}

	public bool PadsSelected
	{
		get { return m_PadsSelected; }
	}

	private void Awake()
	{
		for (int i = 0; i < 4; ++i)
		{
			m_AssignedPad[i] = -1;
		}
	}
	
	private void Update()
	{
		for (int playerIdx = 0; playerIdx < 4; ++playerIdx)
		{
			float xoldInput = InputSystem.GetPrevAxisMain(playerIdx, InputSystemAxis.LeftStickX);
			float xInput = InputSystem.GetAxisMain(playerIdx, InputSystemAxis.LeftStickX);
			// A pad counts as in the centre column when its icon's world x is within 0.1 of zero.
			bool bPadReady = Mathf.Abs(m_PadImages[playerIdx].rectTransform.position.x) < 0.1f;


			// Fires only on the frame the stick crosses 0.9: previous 0.5 then 0.95 fires, and the
			// next frame's 0.95 then 0.97 does not.
			if(xoldInput < 0.9f && xInput > 0.9f)
			{
				if(bPadReady)
				{
					if(m_AssignedPad[2] == -1)
					{
						m_PadImages[playerIdx].rectTransform.DOAnchorPos(m_PadPlPos[2].anchoredPosition, 0.5f);
						m_AssignedPad[2] = playerIdx;
					}
					else if(m_AssignedPad[3] == -1)
					{
						m_PadImages[playerIdx].rectTransform.DOAnchorPos(m_PadPlPos[3].anchoredPosition, 0.5f);
						m_AssignedPad[3] = playerIdx;
					}
				}
				else
				{
					if(m_AssignedPad[0] == playerIdx)
					{
						// Returns the icon to its starting row, 130 units lower per player index:
						// player 2 goes to (0, -260).
						m_PadImages[playerIdx].rectTransform.DOAnchorPos(Vector2.up * playerIdx * -130.0f, 0.5f);
						m_AssignedPad[0] = -1;
					}
					else if(m_AssignedPad[1] == playerIdx)
					{
						m_PadImages[playerIdx].rectTransform.DOAnchorPos(Vector2.up * playerIdx * -130.0f, 0.5f);
						m_AssignedPad[1] = -1;
					}
				}
			}
			else if(xoldInput > -0.9f && xInput < -0.9f)
			{
				if(bPadReady)
				{
					if(m_AssignedPad[0] == -1)
					{
						m_PadImages[playerIdx].rectTransform.DOAnchorPos(m_PadPlPos[0].anchoredPosition, 0.5f);
						m_AssignedPad[0] = playerIdx;
					}
					else if(m_AssignedPad[1] == -1)
					{
						m_PadImages[playerIdx].rectTransform.DOAnchorPos(m_PadPlPos[1].anchoredPosition, 0.5f);
						m_AssignedPad[1] = playerIdx;
					}
				}
				else
				{
					if(m_AssignedPad[2] == playerIdx)
					{
						m_PadImages[playerIdx].rectTransform.DOAnchorPos(Vector2.up * playerIdx * -130.0f, 0.5f);
						m_AssignedPad[2] = -1;
					}
					else if(m_AssignedPad[3] == playerIdx)
					{
						m_PadImages[playerIdx].rectTransform.DOAnchorPos(Vector2.up * playerIdx * -130.0f, 0.5f);
						m_AssignedPad[3] = -1;
					}
				}
			}

			// PadsSelected is recomputed only on an A press, so it keeps its last value if a slot
			// is later emptied.
			if (InputSystem.GetButtonDownMain(playerIdx, InputSystemButton.A))
			{
				m_PadsSelected = (m_AssignedPad[0] != -1 || m_AssignedPad[1] != -1) && (m_AssignedPad[2] != -1) && (m_AssignedPad[3] != -1);
			}
		}

		m_StartButton.gameObject.SetActive((m_AssignedPad[0] != -1 || m_AssignedPad[1] != -1) && (m_AssignedPad[2] != -1) && (m_AssignedPad[3] != -1));
	}
}
