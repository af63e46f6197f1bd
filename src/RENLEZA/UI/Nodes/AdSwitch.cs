namespace RENLEZA.UI.Nodes
{
	/// <summary>
	/// Base of the ad node events; its node becoming active runs MakeAction with adId.
	/// </summary>
	public class AdSwitch : NodeEvents
	{
		public string adId;

		protected override void On_Active ()
		{
			base.On_Active ();
			MakeAction ();
		}

		protected virtual void MakeAction ()
		{
		}
	}
}
