/*
 * Holds no fields or methods; the menu scene just places it under Services.
 */
using UnityEngine;

public class AdMobMain : MonoBehaviour {
}
