/*
 * Component whose Start, Update and helper methods all have empty bodies.
 */
using UnityEngine;

namespace Utility {
	public class SpeedTest : MonoBehaviour {

		void Start () {
	
		}

		void Update() {
		}

		void DoWork()
		{
		}

		void Method()
		{
		}

		void Method2()
		{
		}
	}
}
