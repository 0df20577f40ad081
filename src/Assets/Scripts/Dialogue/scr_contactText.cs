/*
 * Shows this object's text in the text box while a Player-tagged collider touches it, and clears
 * and hides the box when any collision ends.
 */
using UnityEngine;
using TMPro;

public class scr_contactText : MonoBehaviour
{

    public TextMeshProUGUI infoText;
    public GameObject textBox;
    public string text;

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            infoText.text = text;
            textBox.SetActive(true);
        }
    }
    void OnCollisionExit2D(Collision2D collision)
    {
        infoText.text = "";
        textBox.SetActive(false);
    }
}
