/// <summary>
/// Car stats and equipped part ids; an id of 0 means no part in that slot.
/// </summary>
public class CarData  
{
    public byte Id;
    public byte Level;
    public float EXP;

    public int Power;
    public int Speed;
    public int Lucky;

    public int BodyGroundID;
    public int WishID;
    public int RoofID;
    public int TailID;
    public int SideID;
    public int TireID;
    public int BodyStickerID;

    public int ShowPower;
    public int ShowSpeed;
    public int ShowLucky;

    #region constructor
    public CarData()
    {

    }

    public CarData(byte iID,int iBodyGroundID,  int iWishID, int iRoofID, int iTailID, int iSideID, int iTireID, int iBodyStickerID)
    {
        Id = iID;
        Level = 1;
        EXP = 0;
        Power = 0;
        Speed = 0;
        Lucky = 0;
        BodyGroundID = iBodyGroundID;
        WishID = iWishID;
        RoofID = iRoofID;
        TailID = iTailID;
        SideID = iSideID;
        TireID = iTireID;
        BodyStickerID = iBodyStickerID;
    }

    #endregion

  

    /// <summary>
    /// Body reads BodyStickerID and Ground reads BodyGroundID, as SetItemIDByType writes them;
    /// any other type returns 0.
    /// </summary>
    public int GetItemIDByType(eAvatarType iType)
    {
        int aItemID = 0 ;

        if( iType == eAvatarType.Body)
        {
            aItemID = BodyStickerID;
        }
        else if (iType == eAvatarType.BodyGround)
        {
            aItemID = BodyGroundID;

        }
        else if (iType == eAvatarType.Roof)
        {
            aItemID = RoofID;

        }
        else if (iType == eAvatarType.Tail)
        {
            aItemID = TailID;

        }
        else if (iType == eAvatarType.Side)
        {
            aItemID = SideID;

        }
        else if (iType == eAvatarType.Tire)
        {
            aItemID = TireID;
        }
        else if (iType == eAvatarType.Wish)
        {
            aItemID = WishID;

        }

        return aItemID;


    }

    public void SetItemIDByType(eAvatarType iType, int iItemID)
    {
        if (iType == eAvatarType.Body)
        {
            BodyStickerID = iItemID;
        }
        else if (iType == eAvatarType.BodyGround)
        {
            BodyGroundID = iItemID;

        }
        else if (iType == eAvatarType.Roof)
        {
            RoofID = iItemID;

        }
        else if (iType == eAvatarType.Tail)
        {
            TailID = iItemID;

        }
        else if (iType == eAvatarType.Side)
        {
            SideID = iItemID;

        }
        else if (iType == eAvatarType.Tire)
        {
            TireID = iItemID;

        }
        else if (iType == eAvatarType.Wish)
        {
            WishID = iItemID;
        }
    }

    public void SetAbility(byte iLv, int iExp, int iPower, int iSpeed, int iLucky)
    {
        Level = iLv;
        EXP = iExp;
        Power = iPower;
        Speed = iSpeed;
        Lucky = iLucky;
    }
    /// <summary>
    /// Counts only the five add-on slots; body, ground and sticker are never counted.
    /// </summary>
    public int GetCarEquipCount()
    {
        UnityEngine.Debug.Log("WishID = " + WishID + "RoofID = " + RoofID + "TailID = " + TailID + "SideID = " + SideID + "TireID = " + TireID);

        int aCount = 0;

        if (WishID != 0)
        {
            ++aCount;
        }
        if (RoofID != 0)
        {
            ++aCount;
        }
        if (TailID != 0)
        {
            ++aCount;
        }
        if (SideID != 0)
        {
            ++aCount;
        }
        if (TireID != 0)
        {
            ++aCount;
        }

        return aCount;
    }


}
