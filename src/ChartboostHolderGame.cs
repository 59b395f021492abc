/*
 * Declares no fields or methods: a bare MonoBehaviour to attach.
 */
using UnityEngine;

public class ChartboostHolderGame : MonoBehaviour {
}
