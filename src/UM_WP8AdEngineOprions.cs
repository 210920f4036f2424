/*
 * Single-member enum whose GoogleMobileAd is 0, so it is also the default value.
 */
using UnityEngine;
using UnionAssets.FLE;

public enum UM_WP8AdEngineOprions  {
	GoogleMobileAd
}
