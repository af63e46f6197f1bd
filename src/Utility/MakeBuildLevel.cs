/*
 * Empty component marked to run in the editor as well as in play.
 */
using UnityEngine;

namespace Utility
{
	[ExecuteInEditMode]
	public class MakeBuildLevel : MonoBehaviour
	{
	}
}
