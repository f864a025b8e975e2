/// <summary>
/// Names the kinds of API call; Login is the only one.
/// </summary>
public enum ApiCallType {
    Login
}
