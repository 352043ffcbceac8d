/*
 * Builds an outgoing message that is either empty or carries one type string, depending on which
 * constructor is used.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_RequireIABKey : TSActionBase
	{
		public CSend_RequireIABKey(){}
		public CSend_RequireIABKey ( string iType) 
		{
			AddString(iType);
		}
	}
}
