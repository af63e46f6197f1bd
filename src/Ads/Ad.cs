/*
 * Declares a parameterless ad callback delegate and a bit-flag enum of platforms.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Ads
{
	public delegate void AdEvent();
}

[Flags]
public enum Platforms
{
	None = 0b0,
	Any  = 0b1,
	GP   = 0b10,
	AS   = 0b100,
	WS   = 0b1000,
	FB   = 0b10110,
	VK   = 0b110010,
}
