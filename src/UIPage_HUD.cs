using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The play page: time left, the Nazguls' kills left, both hobbits' evilness bars and the hobbit
/// count.
/// </summary>
public class UIPage_HUD : UIPage
{
	[Header("Widgets")]
	[SerializeField] private Text	m_GameTimer;
	[SerializeField] private Text	m_NazgulRemainingKills;
	[SerializeField] private Image	m_EvilnessUp;
	[SerializeField] private Image	m_EvilnessDw;
	[SerializeField] private Text	m_HobbitCount;

	private int						m_ShownRemainingKills = -1;

	public void SetGameTimer(float i_Seconds)
	{
		int seconds = Mathf.CeilToInt(i_Seconds);
		m_GameTimer.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
	}

	/// <summary>
	/// i_Force rewrites the count even when it has not changed since it was last shown.
	/// </summary>
	public void SetNazgulRemainingKills(int i_Kills, bool i_Force)
	{
		if (i_Force || i_Kills != m_ShownRemainingKills)
		{
			m_ShownRemainingKills = i_Kills;
			m_NazgulRemainingKills.text = "Kills left: " + i_Kills;
		}
	}

	public void SetEvilnessValueUp(float i_Value)
	{
		m_EvilnessUp.fillAmount = i_Value;
	}

	public void SetEvilnessValueDw(float i_Value)
	{
		m_EvilnessDw.fillAmount = i_Value;
	}

	public void SetHobbitCount(int i_Live, int i_Killed)
	{
		m_HobbitCount.text = string.Format("Hobbits alive: {0}  killed: {1}", i_Live, i_Killed);
	}
}
