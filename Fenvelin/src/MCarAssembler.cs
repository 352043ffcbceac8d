/*
 * Builds and re-dresses cars from asset bundles. Init loads the "CarMeshs" bundle into mCarMesh,
 * which BuildCarBodyMesh searches by name, so Init must finish before any car is assembled.
 * AssembleCar clones a body mesh under the garage, adds a collider, animation, eyes and a shadow,
 * then sends each part ID to AddAssmbler. ChangeAllAvatar, ChangeAvatar and SetCarAvatarMesh
 * re-dress an existing car. Each non-zero part load runs as a LoadBundle coroutine on MGameSystem,
 * which applies textures and meshes to named children after the calling method has already
 * returned.
 */
using System.Collections;
using System.Collections.Generic;
using Fenvelin.Network;
using UnityEngine;

public class MCarAssembler : MonoBehaviour 
{	
	
	private const byte cBodyAvatarCount 	 = 3;
	private const string cMesnName 			 = "Mesh_";
	
	
	private TMesh mCarMesh;  
	/// <summary>
	/// LoadBundle indexes this by (int)eAvatarType, so its order has to follow the enum's values.
	/// An entry plus the item's AvatarID, such as "roof_" and 5, names the bundle file
	/// roof_5.unity3d.
	/// </summary>
	private readonly string[] mAvatarName 	 = {"bodyGround_", "wish_", "roof_", "tail_", "side_", "tire_", "body_"}; 
	/// <summary>
	/// Garage scale for assembled cars; MActManage restores the same scale when it returns cars to
	/// the garage.
	/// </summary>
	private readonly Vector3 cMeshScale    	 = new Vector3(7f,7f,7f);
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()      
	{
	}

	/// <summary>
	/// Yields one frame, then waits for the bundle load, which hands the loaded objects to
	/// FinishCarMeshsBundleData.
	/// </summary>
	public IEnumerator Init()
	{
		yield return true;
		yield return StartCoroutine(GLoadBundle.LoadAssetBundle("CarMeshs", FinishCarMeshsBundleData)); 
	}
	
	void FinishCarMeshsBundleData(Object[] iBundle)
	{
		GameObject meshPfb = Extension.Load(iBundle, "CarMeshs", typeof(GameObject)) as GameObject;
		mCarMesh = meshPfb.GetComponent<TMesh>();
	}

	public IEnumerator AssembleCar(CarData iData,string iName)
	{
		yield return true;		
		// The body ground item supplies the MeshID of the body mesh; if the item is not found, no
		// car is built.
		ItemData itemData = TItemData.Self.SearchItem(iData.BodyGroundID);
		if(itemData ==  null)
		{
			Debug.Log("AssembleCar Not Find ItemData");
			yield break;
		}
			
		GameObject car = BuildCarBodyMesh(itemData.MeshID);
		car.name = iName;
		TGarage.Self.mGarage.gameObject.AddChild(car);
		car.transform.localEulerAngles = new Vector3(0, 243.8f, 0);
		car.transform.localScale = cMeshScale;
		
		// The collider sits on the car root, 0.06 up with a radius of 0.06 in the car's local
		// units.
		SphereCollider carCollider = car.AddComponent<SphereCollider>();
		carCollider.center = new Vector3(0f,0.06f,0f);
		carCollider.radius = 0.06f;
		
		car.AddComponent<MMeshAni>();
		car.AddComponent<MCarEyes>().Init();
			
		GameObject holder = GBuild.BuildPrefab("Mesh/Shadow");
		car.AddChild(holder);
		holder.SetLocalPostion(Vector3.zero);
		holder.transform.localScale = new Vector3(0.28f,0.28f,0.28f);
        		
		#region AssmblerCar
		// A zero ID for Wish, Tire or Body falls back to the defaults 19999, 50001 and 60000. A
		// zero ID for BodyGround, Roof, Tail or Side adds nothing.
		if(iData.BodyGroundID != 0)
		{
			AddAssmbler(car,eAvatarType.BodyGround,iData.BodyGroundID);    
		}
		
		if (iData.WishID != 0)
		{
			AddAssmbler(car,eAvatarType.Wish,iData.WishID);     	
		}
		else
		{
			SetWishDefault(car);
		}
		
		if (iData.RoofID != 0)
		{
			AddAssmbler(car,eAvatarType.Roof,iData.RoofID);     
		}
		
		if (iData.TailID != 0)
		{
			AddAssmbler(car,eAvatarType.Tail,iData.TailID);     
		}
			
		if (iData.SideID != 0)
		{
			AddAssmbler(car,eAvatarType.Side,iData.SideID);     
		}
		
		if (iData.TireID != 0)
		{
			AddAssmbler(car,eAvatarType.Tire,iData.TireID);     		
		}
		else
		{
			SetTireDefault(car);
		}
		
		if (iData.BodyStickerID != 0)
		{
			AddAssmbler(car,eAvatarType.Body,iData.BodyStickerID);     
		}
		else
		{
			SetBodyDefault(car);
		}
		#endregion	
	}
	
	
	/// <summary>
	/// Searches the prefabs in order for the name "Mesh_" plus the ID, so 12 gives "Mesh_12". The
	/// first match is cloned and returned, and null is returned when none matches.
	/// </summary>
	public GameObject BuildCarBodyMesh(int iCarMeshID)
	{
		GameObject tempCarObj = null;      
		bool bBuildSuccess = false;
		
		for (int i = 0; i < mCarMesh.mMeshDataAy.Length; i++)
		{
			if (mCarMesh.mMeshDataAy[i].mMeshObj.name == cMesnName + iCarMeshID.ToString())
			{
				bBuildSuccess = true;
				tempCarObj = Instantiate(mCarMesh.mMeshDataAy[i].mMeshObj) as GameObject;
				break;
			}
			Debug.Log("No CarMesh In CarMeshsBundle!!");
		} 
		
		if (bBuildSuccess == false)
		{
			Debug.Log("BuildCarBodyMesh Error!!");
			return null;	
		}
		return tempCarObj;
	}
	
	/// <summary>
	/// Removal happens before the new load is started, except for a Wish or Tire with a non-zero
	/// ID, whose texture is simply replaced. For Roof, Side and Tail, the old child is
	/// destroyed before the new one is added under the same name.
	/// </summary>
	public void ChangeAvatar(GameObject iCarObj, eAvatarType iType, int iItemID) 
	{
		if (iItemID == 0 || (iType != eAvatarType.Wish && iType != eAvatarType.Tire))
		{
			RemoveAvatarMesh(iCarObj, iType);
		}
		AddAssmbler(iCarObj, iType, iItemID);		
	}
	
	/// <summary>
	/// Uses the same part order as AssembleCar, but Roof, Tail and Side go through ChangeAvatar so
	/// an existing child is replaced. A zero ID for one of them removes its child.
	/// </summary>
	public void ChangeAllAvatar(GameObject iCarObj, CarData iCarData)
	{
		#region AssmblerCar
		if (iCarData.BodyGroundID != 0)
		{
			AddAssmbler(iCarObj,eAvatarType.BodyGround,iCarData.BodyGroundID);     
		}
		
		if (iCarData.WishID != 0)
		{
			AddAssmbler(iCarObj,eAvatarType.Wish,iCarData.WishID);     	
		}
		else
		{
			SetWishDefault(iCarObj);
		}
		
		if (iCarData.RoofID != 0)
		{
			ChangeAvatar(iCarObj, eAvatarType.Roof, iCarData.RoofID);     
		}
		else
		{
			RemoveAvatarMesh(iCarObj, eAvatarType.Roof);
		}
		
		if (iCarData.TailID != 0)
		{
			ChangeAvatar(iCarObj, eAvatarType.Tail, iCarData.TailID);     	
		}
		else
		{
			RemoveAvatarMesh(iCarObj, eAvatarType.Tail);
		}
		
		if (iCarData.SideID != 0)
		{
			ChangeAvatar(iCarObj, eAvatarType.Side, iCarData.SideID);     
		}
		else
		{
			RemoveAvatarMesh(iCarObj, eAvatarType.Side);
		}
		
		if (iCarData.TireID != 0)
		{
			AddAssmbler(iCarObj,eAvatarType.Tire,iCarData.TireID);     		
		}
		else
		{
			SetTireDefault(iCarObj);
		}
		
		if (iCarData.BodyStickerID != 0)
		{
			AddAssmbler(iCarObj,eAvatarType.Body,iCarData.BodyStickerID);     
		}
		else
		{
			SetBodyDefault(iCarObj);
		}
		#endregion
	}
	
	
	#region ReCarMeshPos Function
	
	/// <summary>
	/// Resets the local position and rotation of Dummybody, Eyes and any Roof, Side or Tail child
	/// to zero. The car is expected to have Dummybody and Eyes children.
	/// </summary>
	public void ReCarMeshPos(GameObject iCarObj)
	{
		GameObject pos = null;
		pos = iCarObj.GetChildGameObject("Dummybody");
		  RePos(pos);
		pos = iCarObj.GetChildGameObject("Eyes");
		  RePos(pos);
		pos = GetCarAvatarMesh(iCarObj, eAvatarType.Roof);
		if (pos != null)
		   RePos(pos);
        pos = GetCarAvatarMesh(iCarObj, eAvatarType.Side);
		if (pos != null)
		   RePos(pos);
		pos = GetCarAvatarMesh(iCarObj, eAvatarType.Tail);
		if (pos != null)
		   RePos(pos);
	}
	
	/// <summary>
	/// Looks only at direct children, matching the enum name that LoadBundle gives attached meshes.
	/// Returns null when no child matches.
	/// </summary>
	private GameObject GetCarAvatarMesh(GameObject iCarObj, eAvatarType iType)
	{
		GameObject tempObj = null;
		string avatarName;
		string typeName = iType.ToString(); 
		for (int count = 0; count < iCarObj.transform.childCount; count++)
		{
			avatarName = iCarObj.transform.GetChild(count).gameObject.name;
			if (avatarName == typeName)
			{
				tempObj = iCarObj.GetChildGameObject(typeName);
				break;
			}
		}
		return tempObj;
	}
	
	private void RePos(GameObject iObj)
	{
		iObj.SetLocalPostion(Vector3.zero);
		iObj.SetLocalEulerAngles(Vector3.zero);		
	}

	#endregion
	
	#region AvatarMesh Function
	
	public void SetWishDefault(GameObject iCarObj)
	{		
		AddAssmbler(iCarObj,eAvatarType.Wish,19999);
	}
	
	public void SetBodyDefault(GameObject iCarObj)
	{
		AddAssmbler(iCarObj, eAvatarType.Body, 60000);		
	}
	
	public void SetTireDefault(GameObject iCarObj)
	{
		AddAssmbler(iCarObj, eAvatarType.Tire, 50001);		
	}
	
	/// <summary>
	/// For Wish and Tire nothing is destroyed: if the car has an Eyes or Tire child, the default
	/// texture is loaded instead. Body and BodyGround are left alone.
	/// </summary>
	public void RemoveAvatarMesh(GameObject iCarObj, eAvatarType iType)
	{		
		if (iType == eAvatarType.Wish)
		{
			for (int count = 0; count < iCarObj.transform.childCount; count++)
			{		
				if (iCarObj.transform.GetChild(count).gameObject.name == "Eyes")
				{
					SetWishDefault(iCarObj);
					break;
				}			
			}
		}
		
		if (iType == eAvatarType.Tire)
		{
			for (int count = 0; count < iCarObj.transform.childCount; count++)
			{		
				if (iCarObj.transform.GetChild(count).gameObject.name == "Tire")
				{
					SetTireDefault(iCarObj);
					break;
				}			
			}
		}
		
		if (iType == eAvatarType.Roof || iType == eAvatarType.Side || iType == eAvatarType.Tail )
		{		
			string avatarName;
			string typeName = iType.ToString();
			for (int count = 0; count < iCarObj.transform.childCount; count++)
			{			
				avatarName = iCarObj.transform.GetChild(count).gameObject.name;
				if (avatarName == typeName)
				{
					TSDebug.info(avatarName + " :: Remove Mesh Finish");	
					// Only the first matching direct child is destroyed, and Unity removes it at
					// the end of the frame.
					GameObject.Destroy(iCarObj.GetChildGameObject(typeName));
					break;
				}			    
			}	
		}		
	}
	
	/// <summary>
	/// Every part goes through ChangeAvatar. For a zero Tire ID the default comes from
	/// RemoveAvatarMesh, because AddAssmbler ignores zero for Tire. For a zero Roof, Tail or Side
	/// ID the child is just removed.
	/// </summary>
	public void SetCarAvatarMesh(GameObject iCarObj, CarData iData)
	{
		ChangeAvatar(iCarObj, eAvatarType.Roof, iData.RoofID);
		ChangeAvatar(iCarObj, eAvatarType.Tail, iData.TailID);
		ChangeAvatar(iCarObj, eAvatarType.Side, iData.SideID);
		ChangeAvatar(iCarObj, eAvatarType.Wish, iData.WishID);
		ChangeAvatar(iCarObj, eAvatarType.Tire, iData.TireID);
		ChangeAvatar(iCarObj, eAvatarType.Body, iData.BodyStickerID);
		ChangeAvatar(iCarObj, eAvatarType.BodyGround, iData.BodyGroundID);
	}
	
	 
	public void AddAssmbler(GameObject iCarObj, eAvatarType iType, int iItemID) 
	{
		// With a zero ID only Body and Wish get their defaults; every other type returns with no
		// change.
		if (iItemID == 0)
		{
		  if(iType == eAvatarType.Body)
		  {
			SetBodyDefault(iCarObj);
		  }
		  else if(iType == eAvatarType.Wish)
		  {
		    SetWishDefault(iCarObj);			
		  }
		
		  return;
		}
		
		// The coroutine runs on MGameSystem rather than on this component. Several loads for one
		// car can finish in any order.
		MGameSystem.Self.StartCoroutine(LoadBundle(iType, iCarObj, iItemID));
	}
	
	private IEnumerator LoadBundle(eAvatarType iType, GameObject iCarObj, int iItemID)
	{	
		yield return true;
		
	    ItemData data = TItemData.Self.SearchItem(iItemID);
		
		if (data == null)
		{
			Debug.Log(iType.ToString() + ":: Not Found Itme, ItemID =" + iItemID.ToString());
			yield break;
		}
		
		string avatarName = mAvatarName[(int)iType] + data.AvatarID.ToString();
		string meshName = cMesnName + data.MeshID.ToString();
		
		if (avatarName == null || avatarName == string.Empty)
		{
			Debug.Log("Avatar = null");
			yield break;
		}
		
		// Bundles are read from local files under persistentDataPath, named after the avatar name.
		string path 	  = "file:///" + Application.persistentDataPath + "/" + avatarName + ".unity3d";
		WWW www 		  = new WWW(path);
		  yield return www;

		if (www.error != null)
		{
			Debug.Log(www.error);
			Debug.Log("ItemData AvatarID is null, ID = " + data.AvatarID);
			yield break;
		}
		
		Texture2D tempTexture = null;
		GameObject tempMesh = null;
		
		if (www != null)
		{
			// Unload(false) frees the bundle but keeps the loaded texture, so the texture can
			// still be assigned below.
			tempTexture = www.assetBundle.mainAsset as Texture2D;
			
			www.assetBundle.Unload(false);
			www.Dispose();
			www = null;
		}
		
		switch (iType)
		{
			case eAvatarType.BodyGround: 
				tempMesh = iCarObj.GetChildGameObject("Dummybody/body001");
				// Switches the body to the Custom/DuckMultiLayer shader before setting _MainTex;
				// the Body case writes _OuterTex on this same material. Renderer.materials gives
				// this renderer its own material copies, so only this car changes.
				tempMesh.GetComponent<MeshRenderer>().materials[0].shader = Shader.Find("Custom/DuckMultiLayer");
				tempMesh.GetComponent<MeshRenderer>().materials[0].SetTexture("_MainTex",tempTexture);
				break;
			case eAvatarType.Wish:			
				// MCarEyes gets the texture first. The eyes mesh is then set to opaque white so
				// the texture shows untinted.
				iCarObj.GetComponent<MCarEyes>().SetPreEyes(tempTexture);
				tempMesh = iCarObj.GetChildGameObject("Eyes/eyes");
				tempMesh.GetComponent<MeshRenderer>().materials[0].color = new Color(1f,1f,1f,1f);
				tempMesh.GetComponent<MeshRenderer>().materials[0].SetTexture("_MainTex",tempTexture);
				break;
			case eAvatarType.Tire:
				// Expects four wheels named tire01 to tire04 under the Tire child.
				for (int count = 0; count < 4; count++)
				{
					tempMesh = iCarObj.GetChildGameObject("Tire/tire0" + (count+1).ToString());
					tempMesh.GetComponent<MeshRenderer>().materials[0].mainTexture = tempTexture;
				}
				break;
			case eAvatarType.Body:
				tempMesh = iCarObj.GetChildGameObject("Dummybody/body001");
				tempMesh.GetComponent<MeshRenderer>().materials[0].SetTexture("_OuterTex",tempTexture);
				break;		
            case eAvatarType.Roof:
            case eAvatarType.Tail:
            case eAvatarType.Side:
				// With a MeshID of 0 the texture is loaded, but nothing is attached or changed.
				if (data.MeshID != 0)
				{
					path = "file:///" + Application.persistentDataPath + "/" + meshName + ".unity3d";
		            www = new WWW(path);
					  yield return www;

		            if (www.error != null)
		            {
						Debug.Log(www.error);
						Debug.Log("ItemData MeshID is null, ID = " + data.MeshID);
			            yield break;
		            }
					
					if (www != null)
					{
						tempMesh = Instantiate(www.assetBundle.mainAsset) as GameObject;
						
						www.assetBundle.Unload(false);
						www.Dispose();
						www = null;
					}
						
					// The prefab keeps its own local rotation across reparenting, while position
					// and scale are reset. The name is set to the enum name so GetCarAvatarMesh
					// and RemoveAvatarMesh can find it.
					Vector3 tempLocalEulerAngles = tempMesh.transform.localEulerAngles;
					iCarObj.AddChild(tempMesh);
					tempMesh.name = iType.ToString();
					tempMesh.SetLocalPostion(Vector3.zero);
					tempMesh.SetLocalScale(Vector3.one);
					tempMesh.SetLocalEulerAngles(tempLocalEulerAngles);

					// A mesh with no children gets the texture itself. Otherwise the texture goes
					// to each child and grandchild that has a MeshRenderer, two levels deep, and
					// the root's own renderer is left as it is.
					if (tempMesh.transform.childCount == 0)
					{
						tempMesh.GetComponent<MeshRenderer>().materials[0].mainTexture = tempTexture;
					}
					else
					{
						GameObject tempChildObj = null;
						
						for (int a = 0; a < tempMesh.transform.childCount; a++)
						{
							tempChildObj = tempMesh.transform.GetChild(a).gameObject;
			                
							if (tempChildObj.GetComponent<MeshRenderer>() != null)
							{
								tempChildObj.GetComponent<MeshRenderer>().materials[0].mainTexture = tempTexture;
							}
			                				
							for (int b = 0; b < tempChildObj.transform.childCount; b++)
							{
								if (tempChildObj.transform.GetChild(b).GetComponent<MeshRenderer>() != null)
								{
									tempChildObj.transform.GetChild(b).GetComponent<MeshRenderer>().materials[0].mainTexture = tempTexture;
								}
							}
						}
					}// End else
				}// End if (data.MeshID != 0)
			break;
		}// End SWITCH 
		
		MGameSystem.Self.StartCoroutine(MGameSystem.Self.SysFree());
	}
	#endregion

}
