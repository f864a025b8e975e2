using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the start scene, CS_StartMenu, as Unity would load it: the managers, UIManager with its canvases and the
/// waiting panel, only the Login canvas active, and the ReceiveLoginToken that the page calls.
/// </summary>
public static class StartScene {

    public static ReceiveLoginToken Build()
    {
        SceneManager.LoadScene("CS_StartMenu");
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<ServerManager>();
        managers.AddComponent<GameSocket>();
        managers.AddComponent<GameManager>();

        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.loginCanvas = Canvas<UILogin>(true);
        ui.serverConnectCanvas = Canvas<UIServerConnect>(false);
        ui.serverConnectCanvas.progressSlider = ui.serverConnectCanvas.gameObject.AddComponent<Slider>();
        ui.homePageCanvas = Canvas<UIHomePage>(false);
        ui.errorCanvas = Canvas<UIError>(false);
        ui.errorCanvas.errorText = ui.errorCanvas.gameObject.AddComponent<Text>();
        ui.serverErrorCanvas = Canvas<UIServerError>(false);
        ui.serverErrorCanvas.errorText = ui.serverErrorCanvas.gameObject.AddComponent<Text>();
        ui.waitingPanel = new GameObject("WaitingPanel");
        ui.waitingPanel.SetActive(false);

        return new GameObject("ReceiveLoginToken").AddComponent<ReceiveLoginToken>();
    }

    static T Canvas<T>(bool active) where T : MonoBehaviour
    {
        GameObject canvas = new GameObject(typeof(T).Name);
        canvas.SetActive(active);
        return canvas.AddComponent<T>();
    }
}
