/*
 * Attaches a single link string to a scene object and does nothing else.
 */
using UnityEngine;

public class MLinkData : MonoBehaviour {

    public string URL;
}
