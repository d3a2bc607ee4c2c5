using System;
using System.Collections;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// The device plug-ins: runtime permissions and the per-device mirror factors of the front and
	/// back cameras. A permission is granted when the device already holds it; otherwise it is
	/// asked for, and only Android answers the request.
	/// </summary>
	public class TallenorPluginManager : MonoBehaviour
	{
		public float FrontCamScaleXReverse = 1;
		public float FrontCamScaleYReverse = 1;
		public float BackCamScaleXReverse = 1;
		public float BackCamScaleYReverse = 1;

		public IEnumerator RequestPremission(string pPermission, string pRequestRationale, Action<bool> pEndAction)
		{
			Debug.Log("RequestPremission: [" + pPermission + "] " + pRequestRationale);
			AndroidPermissionsWrapper wrapper = AndroidPermissionsWrapper.Instance;
			bool granted = wrapper.CheckSelfPermission(pPermission);
			if (!granted && Application.platform == RuntimePlatform.Android)
			{
				bool processing = true;
				Action<string[], bool[]> onResult = (permissions, grants) =>
				{
					int index = Array.IndexOf(permissions, pPermission);
					granted = index >= 0 && grants[index];
					processing = false;
				};
				wrapper.OnRequestPermissionsResultEvent += onResult;
				wrapper.RequestPermissions(new[] { pPermission });
				while (processing)
				{
					yield return null;
				}
				wrapper.OnRequestPermissionsResultEvent -= onResult;
			}
			yield return null;
			Debug.Log("RequestPremission: granted " + granted);
			if (pEndAction != null)
			{
				pEndAction(granted);
			}
		}
	}
}
