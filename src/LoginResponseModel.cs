/*
 * Login reply, filled by JsonUtility through matching field names.
 */
using System;
using UnityEngine;

[Serializable]
public class LoginResponseModel {
    public bool success;
    public string message;
    public string token;
}
