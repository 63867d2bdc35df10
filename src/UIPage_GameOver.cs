using UnityEngine;
using UnityEngine.UI;

public class UIPage_GameOver : UIPage
{
	[Header("Widgets")]
	[SerializeField] private Text	m_Reason;

	/// <summary>
	/// Shows what ended the round.
	/// </summary>
	public void SetGameOverReason(GameControllerGameOverReason i_Reason)
	{
		switch (i_Reason)
		{
			case GameControllerGameOverReason.EndTime:
				m_Reason.text = "Time is up: the hobbits got away!";
				break;
			case GameControllerGameOverReason.NazgulKill:
				m_Reason.text = "The Nazguls found the ring!";
				break;
			case GameControllerGameOverReason.NazgulFailed:
				m_Reason.text = "The Nazguls spent their kills on orcs: the hobbits win!";
				break;
		}
	}
}
