/*
 * Enum of three node states: inactive, active, or child active.
 */
using UnityEngine;

public enum NodeState
{
	Inactive,
	Active,
	ChildActive,
}
