namespace Fenvelin.Network {
	/// <summary>
	/// T user.
	/// </summary>
	public class TSUser
	{
		/// <summary>
		/// Holds no state, so constructing it has no effect.
		/// </summary>
		public TSUser ()
		{

		}
	}
}
