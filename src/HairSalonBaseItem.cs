using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;

/// <summary>
/// A wash or style tool the player drags over the salon client. A drag starts only while
/// enableDrag is on; Trigger is the tool's working point (the tool itself unless set), and the
/// client is the current role, taken when a drag starts.
/// </summary>
public class HairSalonBaseItem : TallenorUIDragButton
{
	[Inject]
	public HairSalonSwitchAnimationSignal switchAnimation { get; set; }

	[Inject]
	public TallenorRoleControl roleControl { get; set; }

	[SerializeField]
	private Transform m_Trigger;

	protected TallenorRoleEntity m_Role;
	protected bool enableDrag = true;
	protected bool m_Finished;
	protected float dragRoatationZ;

	protected Transform Trigger
	{
		get { return m_Trigger != null ? m_Trigger : transform; }
	}

	protected override void OnCCDragStart(PointerEventData eventData)
	{
		if (!enableDrag)
		{
			return;
		}
		m_Role = roleControl.CurRole;
		base.OnCCDragStart(eventData);
	}
}
