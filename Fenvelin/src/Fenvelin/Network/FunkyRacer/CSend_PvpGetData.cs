/*
 * Builds an outgoing message with no payload; run is not overridden.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
    public class CSend_PvpGetData : TSActionBase
    {
        public CSend_PvpGetData()
        {
            
        }
    }
}
