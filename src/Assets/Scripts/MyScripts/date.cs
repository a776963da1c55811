/*
 * A component with no members; the scene attaches it, and buttoncontrol holds it as mydate.
 */
using UnityEngine;

public class date : MonoBehaviour {
}
