/*
 * A ScriptableObject holding one private float, serialized so it can be edited in the inspector.
 */
using UnityEngine;

public class Test : ScriptableObject {

	[SerializeField]
	float test;
}
