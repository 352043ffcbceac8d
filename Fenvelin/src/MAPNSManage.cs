/*
 * An empty MonoBehaviour component that has only a parameterless constructor.
 */
using Aperture.PushNotification.API;
using UnityEngine;

public class MAPNSManage : MonoBehaviour
{
	public	MAPNSManage()
	{
	}
}
