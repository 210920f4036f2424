// Stand-in for Puppet2D's rig controller: holds the flip flag the game sets and reads; no rig is driven.
using UnityEngine;

public class Puppet2D_GlobalControl : MonoBehaviour
{
	public bool flip;
}
