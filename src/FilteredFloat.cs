/*
 * Eases a float toward a target each Step, so the remaining gap halves every factor time units,
 * with separate factors for rising and falling; Reset or position set the start value.
 */
using UnityEngine;

public struct FilteredFloat {
	public float position { get { return m_Position; } set { m_Position = value; } }
	
	public float Step (float i_Target, float i_FrameTime) {
		float factor = i_Target < m_Position ? m_LowerStepFactor : m_RaiseStepFactor;
		// A factor of 0 gives lambda 1, which snaps straight to the target. For example, factor
		// 0.1 and frame time 0.1 give lambda 0.5.
		float lambda = factor > 0f ? 1f - Mathf.Pow(0.5f, i_FrameTime / factor) : 1f;
		m_Position += (i_Target - m_Position) * lambda;
		return m_Position;
	}
	
	public void Reset (float i_Position = 0f) {
		m_Position = i_Position;
	}
	
	public FilteredFloat (float i_RaiseStepFactor = 0f, float i_LowerStepFactor = 0f) {
		m_Position = 0f;
		m_RaiseStepFactor = Mathf.Max(i_RaiseStepFactor, 0f);
		m_LowerStepFactor = Mathf.Max(i_LowerStepFactor, 0f);
	}
	
	private float m_RaiseStepFactor;
	private float m_LowerStepFactor;
	private float m_Position;
}
