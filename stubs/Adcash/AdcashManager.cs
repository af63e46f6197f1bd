// Stand-in for the Adcash SDK's AdcashManager (the ad SDK can't be had here): AdsManager only holds a reference to it, so it is an empty component.
using UnityEngine;

public class AdcashManager : MonoBehaviour {
}
