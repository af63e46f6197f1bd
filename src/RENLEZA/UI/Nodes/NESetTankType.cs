/*
 * When its menu node becomes active, points the shared TankTypeController at this node's tank
 * type.
 */
using UnityEngine;
using RENLEZA.UI;

namespace RENLEZA.UI.Nodes {
	public class NESetTankType : NodeEvents {
		public TankType tankType;
		public TankTypeController ttc;
		
		protected override void On_Active ()
		{
			base.On_Active ();
			
			ttc.SetTankType(tankType);
		}
	}
}
