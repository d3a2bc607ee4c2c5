using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// A dancer: the script on a role object that TallenorRoleControl makes. It holds the body
	/// (model, renderers, bones), the worn clothes and the animation player of the role.
	/// </summary>
	public class TallenorRoleEntity : MonoBehaviour
	{
		[SerializeField]
		private string m_ConfigName;

		[SerializeField]
		private bool m_IsMainRole;

		private TallenorRoleBody m_Body;
		private TallenorRoleDress m_Dress;
		private CCCharacterAnimation m_Animation;

		public string ConfigName
		{
			get { return m_ConfigName; }
		}

		public bool IsMainRole
		{
			get { return m_IsMainRole; }
		}

		public TallenorRoleBody Body
		{
			get { return m_Body; }
		}

		public TallenorRoleDress Dress
		{
			get { return m_Dress; }
		}

		public CCCharacterAnimation Animation
		{
			get
			{
				if (m_Animation == null)
				{
					m_Animation = GetComponent<CCCharacterAnimation>();
					if (m_Animation == null)
					{
						m_Animation = gameObject.AddComponent<CCCharacterAnimation>();
					}
				}
				return m_Animation;
			}
		}

		/// <summary>
		/// Builds the body from the holder's model, adds the animator and the animation player,
		/// then dresses the role: a main role in its saved outfit (else the default one), a temp
		/// role in the default outfit when pWearDefault. Only a main role saves its outfit.
		/// </summary>
		public void Init(TallenorRoleDressHolder pDressHolder, bool pIsMainRole, bool pWearDefault)
		{
			m_ConfigName = pDressHolder.id;
			m_IsMainRole = pIsMainRole;
			m_Body = new TallenorRoleBody(transform, pDressHolder.ModelPath, pDressHolder.id);
			if (GetComponent<Animator>() == null)
			{
				gameObject.AddComponent<Animator>();
			}
			m_Animation = Animation;
			m_Dress = new TallenorRoleDress(this, pDressHolder, pIsMainRole ? name : null);

			if (pIsMainRole)
			{
				var recorded = m_Dress.GetRecordedIds();
				m_Dress.AddDressItem(recorded != null ? recorded : pDressHolder.GetDefaultItemIds());
				m_Dress.IsRecordActive = true;
			}
			else if (pWearDefault)
			{
				m_Dress.AddDressItem(pDressHolder.GetDefaultItemIds());
			}
		}
	}
}
