using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the connection progress and moves on to the home page once the socket and the game data
/// are both ready.
/// </summary>
public class UIServerConnect : MonoBehaviour {

    public Slider progressSlider;

    void Update()
    {
        progressSlider.value = Singleton<GameSocket>.Instance.progressAmount;
        if (Singleton<GameSocket>.Instance.Ready && Singleton<GameManager>.Instance.Ready)
        {
            Singleton<UIManager>.Instance.SwitchCanvas(CanvasType.HomePage);
        }
    }
}
