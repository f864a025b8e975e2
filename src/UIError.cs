/*
 * Writes an error message into errorText, which must be assigned first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIError : MonoBehaviour {

    public Text errorText;

    public void SetText(string msg)
    {
        errorText.text = msg;
    }
}
