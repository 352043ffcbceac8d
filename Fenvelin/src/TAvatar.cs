/*
 * Component whose only content is a serialized array of textures.
 */
using UnityEngine;
using Fenvelin.Network;
public class TAvatar : MonoBehaviour 
{
	public	Texture[]			mAvatarDataAy;

}
