/*
 * Marks the home page canvas; the class has no members.
 */
using UnityEngine;

public class UIHomePage : MonoBehaviour {

}
