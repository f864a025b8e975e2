/*
 * Switches between the menu canvases and toggles the error overlay and the waiting panel that the
 * network code shows around requests.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager> {

    public UILogin loginCanvas;
    public UIServerConnect serverConnectCanvas;
    public UIHomePage homePageCanvas;

    public UIError errorCanvas;
    public UIServerError serverErrorCanvas;

    public GameObject waitingPanel;

    /// <summary>
    /// Hides the error and all four canvases first, so at most one is active afterwards;
    /// CanvasType.None and any other unlisted value leave them all hidden.
    /// </summary>
    public void SwitchCanvas(CanvasType type)
    {
        HideError();
        loginCanvas.gameObject.SetActive(false);
        serverConnectCanvas.gameObject.SetActive(false);
        homePageCanvas.gameObject.SetActive(false);
        serverErrorCanvas.gameObject.SetActive(false);
        switch (type)
        {
            case CanvasType.Login:
                loginCanvas.gameObject.SetActive(true);
                break;
            case CanvasType.ServerConnect:
                serverConnectCanvas.gameObject.SetActive(true);
                break;
            case CanvasType.HomePage:
                homePageCanvas.gameObject.SetActive(true);
                break;
            case CanvasType.ServerError:
                serverErrorCanvas.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The error canvas is separate from the four switched canvases; only SwitchCanvas and
    /// HideError hide it.
    /// </summary>
    public void ShowError(string msg)
    {
        errorCanvas.SetText(msg);
        errorCanvas.gameObject.SetActive(true);
    }

    public void HideError()
    {
        errorCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shown by request methods and hidden by their reply handlers.
    /// </summary>
    public void ShowWaitingPanel()
    {
        waitingPanel.SetActive(true);
    }

    public void HideWaitingPanel()
    {
        waitingPanel.SetActive(false);
    }
}
