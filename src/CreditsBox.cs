/*
 * Writes the configured title into every title text box and the configured name into every name
 * text box once, when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsBox : MonoBehaviour {

    [SerializeField]
    private Text[] m_pTextBoxes;
    [SerializeField]
    private Text[] m_pNameBoxes;

    [SerializeField]
    private string m_title;
    [SerializeField]
    private string m_name;

    private void Start()
    {
        foreach(Text t in m_pTextBoxes)
        {
            t.text = m_title;
        }

        foreach(Text t in m_pNameBoxes)
        {
            t.text = m_name;
        }

    }

}
