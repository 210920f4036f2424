/*
 * Declares an empty serializable class with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Creatures
{
	[System.Serializable]
	public class DataStructBase
	{
	}
}
