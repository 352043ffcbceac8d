using UnityEngine;

/// <summary>
/// The "GCM Listener" object that TGCMManage.Init creates for the push messages.
/// </summary>
public class MGCMManage : MonoBehaviour
{
	public	MGCMManage()
	{
	}
}
