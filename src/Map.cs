/*
 * Exposes the world bounds of an assigned 2D collider, falling back to a unit box at the origin.
 */
using UnityEngine;

public class Map : MonoBehaviour {
    #region Structure
    [SerializeField] private Collider2D m_GameArea = null;
    #endregion

    #region Properties
    public Bounds gameAreaBounds { get {return m_GameArea != null ? m_GameArea.bounds : new Bounds(Vector3.zero, Vector3.one);} }
    #endregion
}
