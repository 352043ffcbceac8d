/*
 * Builds an outgoing message with a car index byte followed by seven part-ID ints: body ground,
 * wish, roof, tail, side, tire, then sticker. SSend_CarAvatarData reads one byte and seven ints
 * back in the same order.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_CarSetAvatarData : TSActionBase
	{
		public CSend_CarSetAvatarData(byte iCarIndex, int iBodyGroundID, int iWishID, int iRoofID, int iTailID, int iSideID, int iTireID, int iBodyStickerID)	
		{
			AddByte( iCarIndex );
			AddInt( iBodyGroundID );
			AddInt( iWishID );
			AddInt( iRoofID );
			AddInt( iTailID );
			AddInt( iSideID );
			AddInt( iTireID );
			AddInt( iBodyStickerID );
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
