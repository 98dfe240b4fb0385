/*
 * Declares an empty NetworkBehaviour subclass with no members of its own.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Test : NetworkBehaviour {
}
