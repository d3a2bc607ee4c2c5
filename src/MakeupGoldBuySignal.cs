/*
 * Signal sent with a MakeupDragButton; MakeupGoldControl flies coins toward that button.
 */
using UnityEngine;

public class MakeupGoldBuySignal : strange.extensions.signal.impl.Signal<MakeupDragButton>
{

}
