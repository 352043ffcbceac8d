/*
 * Holds the item catalogue loaded from the ItemData bundle plus seven icon atlases, reached
 * through a static Self that the Init coroutine sets. After the catalogue loads, InitStoreData
 * counts sold items per store category, and the Get...Item methods fill arrays of list indexes
 * sized by those counts. Other lookups convert between item IDs and list indexes or turn a cost
 * into a selling price. ChangeIconAtals points a UISprite at the atlas chosen by ID range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TItemData
{
	public static TItemData Self;

	/// <summary>
	/// Does nothing if Self already exists. Self is assigned before any load starts because each
	/// callback writes into it; the item XML loads first, then the seven atlas bundles one after
	/// another.
	/// </summary>
	public static IEnumerator Init()
	{
		if (Self != null)
		{
			yield break;
		}
		yield return true;
		TItemData.Self = new TItemData();
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("ItemData", new GLoadBundle.OnLoadBundleFinish(TItemData.Self.FinishBundleData)));
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("Icon_BodyAtlas", new GLoadBundle.OnLoadBundleFinish(TItemData.Self.LoadBodyAtlasFinish)));
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("Icon_RoofAtlas", new GLoadBundle.OnLoadBundleFinish(TItemData.Self.LoadRoofAtlasFinish)));
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("Icon_SideAtlas", new GLoadBundle.OnLoadBundleFinish(TItemData.Self.LoadSideAtlasFinish)));
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("Icon_TailAtlas", new GLoadBundle.OnLoadBundleFinish(TItemData.Self.LoadTailAtlasFinish)));
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("Icon_TireAtlas", new GLoadBundle.OnLoadBundleFinish(TItemData.Self.LoadTireAtlasFinish)));
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("Icon_WishAtlas", new GLoadBundle.OnLoadBundleFinish(TItemData.Self.LoadWishAtlasFinish)));
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("Icon_OtherAtlas", new GLoadBundle.OnLoadBundleFinish(TItemData.Self.LoadOtherAtlasFinish)));
		yield break;
	}

	/// <summary>
	/// Replaces the item list and recounts the store categories, so the Get...Item methods depend
	/// on this running first.
	/// </summary>
	private void FinishBundleData(UnityEngine.Object[] iBundle)
	{
		this.mItemDataList = iBundle.XmlToData<List<ItemData>>("ItemData", new Type[0]);
		TItemData.Self.InitStoreData();
	}

	/// <summary>
	/// Each atlas bundle is expected to hold a prefab named like the bundle, with a UIAtlas
	/// component on it.
	/// </summary>
	private void LoadBodyAtlasFinish(UnityEngine.Object[] iBundle)
	{
		GameObject gameObject = iBundle.Load("Icon_BodyAtlas", typeof(GameObject)) as GameObject;
		TItemData.Self.mAtlas_Body = gameObject.GetComponent<UIAtlas>();
	}

	private void LoadRoofAtlasFinish(UnityEngine.Object[] iBundle)
	{
		GameObject gameObject = iBundle.Load("Icon_RoofAtlas", typeof(GameObject)) as GameObject;
		TItemData.Self.mAtlas_Roof = gameObject.GetComponent<UIAtlas>();
	}

	private void LoadSideAtlasFinish(UnityEngine.Object[] iBundle)
	{
		GameObject gameObject = iBundle.Load("Icon_SideAtlas", typeof(GameObject)) as GameObject;
		TItemData.Self.mAtlas_Side = gameObject.GetComponent<UIAtlas>();
	}

	private void LoadTailAtlasFinish(UnityEngine.Object[] iBundle)
	{
		GameObject gameObject = iBundle.Load("Icon_TailAtlas", typeof(GameObject)) as GameObject;
		TItemData.Self.mAtlas_Tail = gameObject.GetComponent<UIAtlas>();
	}

	private void LoadTireAtlasFinish(UnityEngine.Object[] iBundle)
	{
		GameObject gameObject = iBundle.Load("Icon_TireAtlas", typeof(GameObject)) as GameObject;
		TItemData.Self.mAtlas_Tire = gameObject.GetComponent<UIAtlas>();
	}

	private void LoadWishAtlasFinish(UnityEngine.Object[] iBundle)
	{
		GameObject gameObject = iBundle.Load("Icon_WishAtlas", typeof(GameObject)) as GameObject;
		TItemData.Self.mAtlas_Wish = gameObject.GetComponent<UIAtlas>();
	}

	private void LoadOtherAtlasFinish(UnityEngine.Object[] iBundle)
	{
		GameObject gameObject = iBundle.Load("Icon_OtherAtlas", typeof(GameObject)) as GameObject;
		TItemData.Self.mAtlas_Other = gameObject.GetComponent<UIAtlas>();
	}

	/// <summary>
	/// Counts sold items per store category using the same tests as the Get...Item methods; unsold
	/// items and any other TypeName, such as colo, are not counted. Example: wish sold, body sold,
	/// body unsold and ticket sold give equip 1, body 1, new car 0 and ticket 1.
	/// </summary>
	private void InitStoreData()
	{
		this.mCarEquipItemCount = 0;
		this.mCarBodyItemCount = 0;
		this.mNewCarCount = 0;
		this.mTicketCount = 0;
		for (int i = 0; i < this.mItemDataList.Count; i++)
		{
			if (this.mItemDataList[i].Sell && (this.mItemDataList[i].TypeName == "wish" || this.mItemDataList[i].TypeName == "roof" || this.mItemDataList[i].TypeName == "tail" || this.mItemDataList[i].TypeName == "side" || this.mItemDataList[i].TypeName == "tire"))
			{
				this.mCarEquipItemCount++;
			}
			else if (this.mItemDataList[i].Sell && this.mItemDataList[i].TypeName == "body")
			{
				this.mCarBodyItemCount++;
			}
			else if (this.mItemDataList[i].Sell && this.mItemDataList[i].TypeName == "bodyGroup")
			{
				this.mNewCarCount++;
			}
			else if (this.mItemDataList[i].Sell && this.mItemDataList[i].TypeName == "ticket")
			{
				this.mTicketCount++;
			}
		}
	}

	/// <summary>
	/// Replaces the caller's array with list indexes, not IDs, of sold wish, roof, tail, side and
	/// tire items in list order. The size comes from mCarEquipItemCount, so this filter must stay
	/// identical to the one in InitStoreData. Example: sold equip items at indexes 2 and 5 give {2,
	/// 5}.
	/// </summary>
	public void GetCarEquipItem(ref int[] iStoreEquipItemList)
	{
		iStoreEquipItemList = new int[this.mCarEquipItemCount];
		int num = 0;
		for (int i = 0; i < this.mItemDataList.Count; i++)
		{
			if (this.mItemDataList[i].Sell && (this.mItemDataList[i].TypeName == "wish" || this.mItemDataList[i].TypeName == "roof" || this.mItemDataList[i].TypeName == "tail" || this.mItemDataList[i].TypeName == "side" || this.mItemDataList[i].TypeName == "tire"))
			{
				iStoreEquipItemList[num] = i;
				num++;
			}
		}
	}

	/// <summary>
	/// Same pattern for sold body items, sized by mCarBodyItemCount.
	/// </summary>
	public void GetCarBodyItem(ref int[] iStoreBodyItemList)
	{
		iStoreBodyItemList = new int[this.mCarBodyItemCount];
		int num = 0;
		for (int i = 0; i < this.mItemDataList.Count; i++)
		{
			if (this.mItemDataList[i].Sell && this.mItemDataList[i].TypeName == "body")
			{
				iStoreBodyItemList[num] = i;
				num++;
			}
		}
	}

	/// <summary>
	/// Same pattern for sold bodyGroup items, sized by mNewCarCount.
	/// </summary>
	public void GetNewCarItem(ref int[] iStoreNewCarItemList)
	{
		iStoreNewCarItemList = new int[this.mNewCarCount];
		int num = 0;
		for (int i = 0; i < this.mItemDataList.Count; i++)
		{
			if (this.mItemDataList[i].Sell && this.mItemDataList[i].TypeName == "bodyGroup")
			{
				iStoreNewCarItemList[num] = i;
				num++;
			}
		}
	}

	/// <summary>
	/// Same pattern for sold ticket items, sized by mTicketCount.
	/// </summary>
	public void GetTicketItem(ref int[] iStoreTicketItemList)
	{
		iStoreTicketItemList = new int[this.mTicketCount];
		int num = 0;
		for (int i = 0; i < this.mItemDataList.Count; i++)
		{
			if (this.mItemDataList[i].Sell && this.mItemDataList[i].TypeName == "ticket")
			{
				iStoreTicketItemList[num] = i;
				num++;
			}
		}
	}

	/// <summary>
	/// Linear scan that returns the first item with the ID, or null when none matches.
	/// </summary>
	public ItemData SearchItem(int iID)
	{
		for (int i = 0; i < this.mItemDataList.Count; i++)
		{
			if (this.mItemDataList[i].ID == iID)
			{
				return this.mItemDataList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns 0 both when the ID is absent and when the match is at index 0.
	/// </summary>
	public int SearchItemIndex(int iID)
	{
		for (int i = 0; i < this.mItemDataList.Count; i++)
		{
			if (this.mItemDataList[i].ID == iID)
			{
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// An out-of-range index gives null instead of throwing.
	/// </summary>
	public ItemData SearchItemByIndex(int iIndex)
	{
		if (iIndex < 0 || iIndex >= this.mItemDataList.Count)
		{
			return null;
		}
		return this.mItemDataList[iIndex];
	}

	/// <summary>
	/// An out-of-range index gives ID 0.
	/// </summary>
	public int SearchItemIDByIndex(int iIndex)
	{
		if (iIndex < 0 || iIndex >= this.mItemDataList.Count)
		{
			return 0;
		}
		return this.mItemDataList[iIndex].ID;
	}

	/// <summary>
	/// Maps TypeName to eAvatarType; bodyGroup and unknown names keep eAvatarType.Count. Unlike
	/// SearchItemByIndex, this method does not range-check the index.
	/// </summary>
	public eAvatarType GetTypeByIndex(int iIndex)
	{
		eAvatarType result = eAvatarType.Count;
		string typeName = this.mItemDataList[iIndex].TypeName;
		switch (typeName)
		{
		case "colo":
			result = eAvatarType.BodyGround;
			break;
		case "wish":
			result = eAvatarType.Wish;
			break;
		case "roof":
			result = eAvatarType.Roof;
			break;
		case "tail":
			result = eAvatarType.Tail;
			break;
		case "side":
			result = eAvatarType.Side;
			break;
		case "tire":
			result = eAvatarType.Tire;
			break;
		case "body":
			result = eAvatarType.Body;
			break;
		case "bodyGroup":
			break;
		}
		return result;
	}

	/// <summary>
	/// An index at or past the end returns 0. CostType 1 gives a tenth of Cost using integer
	/// division, CostType 2 multiplies it by 50, and any other type gives 0. Example: a Cost of 25
	/// gives 2 for type 1 and 1250 for type 2.
	/// </summary>
	public int GetItemSellingPriceByIndex(int iItemIndex)
	{
		int result = 0;
		if (iItemIndex >= this.mItemDataList.Count)
		{
			return result;
		}
		ItemData itemData = this.SearchItemByIndex(iItemIndex);
		if (itemData.CostType == 1)
		{
			result = itemData.Cost / 10;
		}
		else if (itemData.CostType == 2)
		{
			result = itemData.Cost * cCashCoinToGameCoinRatio;
		}
		return result;
	}

	/// <summary>
	/// Picks the atlas by ten-thousand ID bands, 10000 to 69999 mapping to wish, roof, tail, side,
	/// tire and body, and anything else to the other atlas. The sprite name is the ID as decimal
	/// text. Example: ID 43012 uses mAtlas_Side with sprite 43012.
	/// </summary>
	public void ChangeIconAtals(UISprite iSprite, int iItemID)
	{
		if (iItemID >= 10000 && iItemID <= 19999)
		{
			iSprite.atlas = this.mAtlas_Wish;
		}
		else if (iItemID >= 20000 && iItemID <= 29999)
		{
			iSprite.atlas = this.mAtlas_Roof;
		}
		else if (iItemID >= 30000 && iItemID <= 39999)
		{
			iSprite.atlas = this.mAtlas_Tail;
		}
		else if (iItemID >= 40000 && iItemID <= 49999)
		{
			iSprite.atlas = this.mAtlas_Side;
		}
		else if (iItemID >= 50000 && iItemID <= 59999)
		{
			iSprite.atlas = this.mAtlas_Tire;
		}
		else if (iItemID >= 60000 && iItemID <= 69999)
		{
			iSprite.atlas = this.mAtlas_Body;
		}
		else
		{
			iSprite.atlas = this.mAtlas_Other;
		}
		iSprite.spriteName = iItemID.ToString();
		iSprite.MakePixelPerfect();
	}

	/// <summary>
	/// Overload for named icons, which always come from the other atlas.
	/// </summary>
	public void ChangeIconAtals(UISprite iSprite, string iIconName)
	{
		iSprite.atlas = this.mAtlas_Other;
		iSprite.spriteName = iIconName;
		iSprite.MakePixelPerfect();
	}

	/// <summary>
	/// Multiplier applied to CostType 2 costs in GetItemSellingPriceByIndex.
	/// </summary>
	private const int cCashCoinToGameCoinRatio = 50;

	/// <summary>
	/// Set by FinishBundleData; the category counts below describe this list and have to be
	/// recomputed whenever it changes.
	/// </summary>
	private List<ItemData> mItemDataList;

	private List<CarMeshAvatatData> mCarMeshAvatatDataList;

	private int mCarEquipItemCount;

	private int mCarBodyItemCount;

	private int mNewCarCount;

	private int mTicketCount;

	/// <summary>
	/// The atlases are set by the load callbacks in Init and read by ChangeIconAtals.
	/// </summary>
	public UIAtlas mAtlas_Body;

	public UIAtlas mAtlas_Roof;

	public UIAtlas mAtlas_Side;

	public UIAtlas mAtlas_Tail;

	public UIAtlas mAtlas_Tire;

	public UIAtlas mAtlas_Wish;

	public UIAtlas mAtlas_Other;
}
