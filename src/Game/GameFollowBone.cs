/*
 * Keeps this object on the ground plane beneath a named bone of a dance role, shifted by a fixed
 * offset. InitFollowParent finds the bone under the role, and Update copies its world position
 * each frame.
 */
namespace Game
{
	using TabTale;
	using UnityEngine;

	public class GameFollowBone : MonoBehaviour
	{
		[SerializeField]
		private string m_TargetFollowName;

		[SerializeField]
		private GameObject m_FollowParent;

		[SerializeField]
		private Vector3 m_OffsetPos = Vector3.zero;

		[SerializeField]
		private bool m_IsFollowPlayer = true;

		void Start()
		{
		
		}

		/// <summary>
		/// If the bone is not found, any earlier or serialized parent is kept. Following switches
		/// on whenever a parent exists.
		/// </summary>
		public void InitFollowParent(GameDanceRoleBaseData roleData)
		{
			Transform tf = roleData.role.transform.FindNode(m_TargetFollowName, true);
			if (tf != null)
			{
				m_FollowParent = tf.gameObject;
			}
			if (m_FollowParent != null) 
			{
				m_IsFollowPlayer = true;
			}
		}

		void Update()
		{
			if (m_IsFollowPlayer == false || m_FollowParent == null) 
				return;

			Vector3 pos = m_FollowParent.transform.position ;
			pos.y = 0f;
			pos += m_OffsetPos;
			this.transform.position = pos ;
		}
	}
}
