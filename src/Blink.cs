/*
 * Fades the attached Text's alpha between 0 and 1 along a sine wave, keeping its RGB, with m_Speed
 * as radians per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class Blink : MonoBehaviour
{
    private Text m_Text;

    [SerializeField]
    private float m_Speed = 2;
    private float m_Time;

    private void Awake() {
        m_Text = GetComponent<Text>();
    }

    private void Update() {
        m_Time += m_Speed * Time.deltaTime;
        // Wrapping the phase at 2π keeps the float small so Sin stays precise over long runs.
        if(m_Time > Mathf.PI * 2) {
            m_Time -= Mathf.PI * 2;
        }

        if(m_Text != null) {
            m_Text.color = new Color(m_Text.color.r, m_Text.color.g, m_Text.color.b, .5f + .5f * Mathf.Sin(m_Time));
        }
    }
}
