/*
 * Login data parsed by JsonUtility; the JSON keys must match Token and Key exactly.
 */
using System;
using UnityEngine;

[Serializable]
public class LoginWIthTokenModel {
    public string Token;
    public string Key;
}
