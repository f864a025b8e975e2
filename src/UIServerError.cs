/*
 * Shows the socket's authentication error each time this canvas is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIServerError : MonoBehaviour {

    public Text errorText;

    void OnEnable()
    {
        errorText.text = GameSocket.authenticationErrorMessage;
    }
}
