/*
 * Lists scene load kinds None, SceneName and SceneNum, numbered zero to two.
 */
using UnityEngine;

namespace Creatures
{
	public enum SceneLoadType
	{
		None,
		SceneName,
		SceneNum,
	}
}
