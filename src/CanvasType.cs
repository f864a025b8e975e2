/// <summary>
/// Names the canvases passed to SwitchCanvas, plus None.
/// </summary>
public enum CanvasType {
    None,
    Login,
    ServerConnect,
    HomePage,
    ServerError
}
