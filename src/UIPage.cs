/*
 * Shows or hides the page by activating its root, if one is set.
 */
using UnityEngine;

public class UIPage : MonoBehaviour
{
	[SerializeField]
	private RectTransform		m_Root;

	public void SetVisible(bool i_Visible)
	{
		if (m_Root != null)
		{
			m_Root.gameObject.SetActive(i_Visible);
		}
	}
}
