using UnityEngine;
using System;

/// <summary>
/// Unity sends the contact and overlap callbacks below only to objects with a 2D collider, so
/// adding this component also adds one.
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class Collider2DHandle : MonoBehaviour {
	/// <summary>
	/// Outside code can only add or remove handlers; raising or clearing them stays inside this
	/// class.
	/// </summary>
	public event Action<Collision2D> onCollisionEnter2DEvent { add { m_OnCollisionEnter2DEvent += value; } remove { m_OnCollisionEnter2DEvent -= value; } }
	public event Action<Collision2D> onCollisionStay2DEvent { add { m_OnCollisionStay2DEvent += value; } remove { m_OnCollisionStay2DEvent -= value; } }
	public event Action<Collision2D> onCollisionExit2DEvent { add { m_OnCollisionExit2DEvent += value; } remove { m_OnCollisionExit2DEvent -= value; } }
	public event Action<Collider2D> onTriggerEnter2DEvent { add { m_OnTriggerEnter2DEvent += value; } remove { m_OnTriggerEnter2DEvent -= value; } }
	public event Action<Collider2D> onTriggerStay2DEvent { add { m_OnTriggerStay2DEvent += value; } remove { m_OnTriggerStay2DEvent -= value; } }
	public event Action<Collider2D> onTriggerExit2DEvent { add { m_OnTriggerExit2DEvent += value; } remove { m_OnTriggerExit2DEvent -= value; } }
	
	private event Action<Collision2D> m_OnCollisionEnter2DEvent;
	private event Action<Collision2D> m_OnCollisionStay2DEvent;
	private event Action<Collision2D> m_OnCollisionExit2DEvent;
	private event Action<Collider2D> m_OnTriggerEnter2DEvent;
	private event Action<Collider2D> m_OnTriggerStay2DEvent;
	private event Action<Collider2D> m_OnTriggerExit2DEvent;
	
	// For example if ground detection when the collider is touch any ground
	private void OnCollisionEnter2D (Collision2D collision) {
		// With no subscribers the private event is null and invoking it would throw, so every
		// callback checks first.
		if (m_OnCollisionEnter2DEvent != null)
			m_OnCollisionEnter2DEvent.Invoke(collision);
	}
	
	// For example feet sliding when the collider is touch any ground therefore you can
	// make loop sound for footstep without checking every frame
	private void OnCollisionStay2D (Collision2D collision) {
		// Stay callbacks run each physics step while contact lasts, so handlers here should be
		// cheap.
		if (m_OnCollisionStay2DEvent != null)
			m_OnCollisionStay2DEvent.Invoke(collision);
	}
	
	// For example if no ground detection when the collider is leave the particular layer such as
	// you can turn off the blood trace particle when jump
	private void OnCollisionExit2D (Collision2D collision) {
		if (m_OnCollisionExit2DEvent != null)
			m_OnCollisionExit2DEvent.Invoke(collision);
	}
	
	// For example if ground detection when this collider as a trigger is touch any ground
	private void OnTriggerEnter2D (Collider2D collision) {
		// Trigger callbacks pass the other collider, not contact data.
		if (m_OnTriggerEnter2DEvent != null)
			m_OnTriggerEnter2DEvent.Invoke(collision);
	}
	
	// For example feet sliding when this collider as a trigger is touch any ground
	private void OnTriggerStay2D (Collider2D collision) {
		if (m_OnTriggerStay2DEvent != null)
			m_OnTriggerStay2DEvent.Invoke(collision);
	}
	
	// For example if no ground detection when this collider as a trigger is leave the particular layer
	private void OnTriggerExit2D (Collider2D collision) {
		if (m_OnTriggerExit2DEvent != null)
			m_OnTriggerExit2DEvent.Invoke(collision);
	}
}
