/*
 * Marks the login canvas; the class has no members.
 */
using UnityEngine;

public class UILogin : MonoBehaviour {

}
