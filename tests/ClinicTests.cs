/*
 * Xunit facts that drive the clinic scene through TestGame. Each one enters the Clinic, buying
 * Doctor first through PsdkBilling's test hook where the scene must open. Tools are dragged either
 * with PointerInput or by calling the drag handlers directly with PointerEventData, and Wait moves
 * game time forward. The assertions read the game log, scene objects found by name or path, clinic
 * and global data taken with Get, and the amounts the process-bar signals send. Each test owns its
 * TestGame inside a using block, so no state carries over between facts.
 */
using System.Collections.Generic;
using Game;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// The clinic: the Doctor scene lock, tools dragged onto the patient, the shelf and the finish.
	/// </summary>
	public class ClinicTests
	{
		/// <summary>
		/// The clinic entered with Doctor bought.
		/// </summary>
		private static TestGame EnterPaid()
		{
			TestGame game = new TestGame();
			// The purchase is marked before Enter, so the scene opens unlocked on its first entry.
			PsdkBilling.MarkPurchasedForTest(TallenorStoreControl.GetProductId(TallenorStoreID.Doctor));
			game.Enter(TallenorSceneID.Clinic);
			return game;
		}

		private static GameObject Tool(TestGame game, GameClinicItemId id)
		{
			return game.Find("Clinic/Canvas/Panel_Category/" + id);
		}

		private static GameClinicSickItemView Marker(TestGame game, GameClinicItemId id)
		{
			// Each marker is found by the item id followed by "Marker", e.g. "SprayMarker".
			return game.Find(id + "Marker").GetComponent<GameClinicSickItemView>();
		}

		private static PointerEventData Pointer(Vector2 position)
		{
			return new PointerEventData(EventSystem.current) { position = position };
		}

		[Fact]
		public void UnpaidClinicShowsTheDoctorLockAndPaidShowsThePatient()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.Clinic);
				// While Doctor is not bought, the lock is logged and a dragged spray does not
				// finish, as the assertion two lines below checks.
				Assert.Contains("Store: scene locked until Doctor is bought", game.Log);
				PointerInput.Drag(Tool(game, GameClinicItemId.Spray), new Vector2(400, 0));
				game.Wait(1);
				Assert.False(game.Get<GameClinicData>().ItemFinish(GameClinicItemId.Spray));

				PsdkBilling.MarkPurchasedForTest(TallenorStoreControl.GetProductId(TallenorStoreID.Doctor));
				// The log is cleared so that the DoesNotContain check sees only the second entry
				// and not the lock logged by the first.
				game.Log.Clear();
				game.Enter(TallenorSceneID.Clinic);
				Assert.DoesNotContain("Store: scene locked until Doctor is bought", game.Log);
				Assert.Contains("Audio: background music bgm/ballet_activities_music", game.Log);
				CCCharacterAnimation patient = game.Get<TallenorRoleControl>().CurRole.Animation;
				Assert.True(patient.gameObject.activeInHierarchy);
				Assert.Equal("hospital_animator", patient.animator.runtimeAnimatorController.name);
				Assert.IsType<GameClinicAnimationData>(patient.SceneAnimData);
				// The wound object is named after the head bone and must sit under that bone.
				Assert.Equal(TallenorRoleBody.HeadBoneName, game.Find("Wound " + TallenorRoleBody.HeadBoneName).transform.parent.name);
			}
		}

		[Fact]
		public void DraggedToolShowsItsHintsAndGoesBackWhenReleasedElsewhere()
		{
			using (TestGame game = EnterPaid())
			{
				GameClinicItemNormalDragView spray = Tool(game, GameClinicItemId.Spray).GetComponent<GameClinicItemNormalDragView>();
				Transform drag = spray.dragObject.transform;
				// The drag begins at the spray's shelf spot and then moves to (300, 700).
				spray.OnBeginDrag(Pointer(new Vector2(112, 534)));
				spray.OnDrag(Pointer(new Vector2(300, 700)));
				game.Wait(0.3f);
				Assert.True(drag.gameObject.activeSelf);
				Assert.False(spray.transform.Find("Idle").gameObject.activeSelf);
				Assert.Same(game.Find("Clinic/Canvas").transform, drag.parent);
				// The expected position is the pointer minus (512, 384): (300, 700) gives (-212,
				// 316, 0).
				Assert.Equal(new Vector3(300 - 512, 700 - 384, 0), drag.position);
				Assert.True(Marker(game, GameClinicItemId.Spray).circleTrans.gameObject.activeSelf);
				Assert.True(Marker(game, GameClinicItemId.Spray).ArrowTrans.gameObject.activeSelf);
				Assert.False(Marker(game, GameClinicItemId.Corron).circleTrans.gameObject.activeSelf);
				// Exactly one marker under Markers may point its handTrans at the canvas's
				// HandTip.
				Assert.Single(game.Find("Markers").GetComponentsInChildren<GameClinicSickItemView>(), m => m.handTrans == game.Find("Clinic/Canvas").transform.Find("HandTip"));

				// A second begin while a drag is active must be ignored, so the position stays at
				// (-212, 316, 0).
				spray.OnBeginDrag(Pointer(new Vector2(0, 0)));
				Assert.Equal(new Vector3(300 - 512, 700 - 384, 0), drag.position);
				spray.OnEndDrag(Pointer(new Vector2(300, 700)));
				game.Wait(0.5f);
				// After release away from the marker and 0.5 s, the drag object is back under the
				// tool at its local origin, hidden, and the spray's circle hint is off.
				Assert.Same(spray.transform, drag.parent);
				Assert.Equal(Vector3.zero, drag.localPosition);
				Assert.False(drag.gameObject.activeSelf);
				Assert.False(Marker(game, GameClinicItemId.Spray).circleTrans.gameObject.activeSelf);
			}
		}

		[Fact]
		public void MagnifierLoopsOnlyWhileThePerspectiveIsDragged()
		{
			using (TestGame game = EnterPaid())
			{
				GameClinicItemNormalDragView perspective = Tool(game, GameClinicItemId.Perspective).GetComponent<GameClinicItemNormalDragView>();
				Transform magnifier = perspective.dragObject.transform.Find("Magnifier");
				perspective.OnBeginDrag(Pointer(new Vector2(112, 234)));
				game.Wait(1.1f);
				// After 1.1 s of dragging, the magnifier must have moved away from its local
				// origin.
				Assert.NotEqual(Vector3.zero, magnifier.localPosition);
				perspective.OnEndDrag(Pointer(new Vector2(112, 234)));
				game.Wait(0.5f);
				// The position is read 0.5 s after the release and must not change in the next
				// second, so the loop has stopped.
				Vector3 stopped = magnifier.localPosition;
				game.Wait(1);
				Assert.Equal(stopped, magnifier.localPosition);
			}
		}

		[Fact]
		public void ToolOnItsMarkerPlaysItsTreatmentThenFinishesOnce()
		{
			using (TestGame game = EnterPaid())
			{
				List<int> added = new List<int>();
				// Every amount the process bar is asked to add is recorded, so the test can count
				// finishes and check that each adds 13.
				game.Get<ProcessBarAddSignal>().AddListener(added.Add);
				GameClinicData clinicData = game.Get<GameClinicData>();

				PointerInput.Drag(Tool(game, GameClinicItemId.Spray), new Vector2(400, 0));
				// The spray's particle effect must already be playing right after the drop, before
				// any time passes.
				Assert.True(game.Find("SprayParticle").GetComponent<ParticleSystem>().isPlaying);
				game.Wait(1);
				Assert.True(clinicData.ItemFinish(GameClinicItemId.Spray));
				Assert.True(Marker(game, GameClinicItemId.Spray).hadFinished);
				Assert.True(Tool(game, GameClinicItemId.Spray).transform.Find("Finish").gameObject.activeSelf);
				Assert.Contains("Audio: sound_effect/doctor_completed", game.Log);
				Assert.Equal(new List<int> { 13 }, added);

				// The stethoscope is held on the patient while its three heart beats play.
				game.Tap("NavBottom");
				game.Wait(0.5f);
				// 600 to the right of the tool reaches the markers of the shelf's second half; 400
				// is used for the first half.
				PointerInput.Drag(Tool(game, GameClinicItemId.Stethoscope), new Vector2(600, 0));
				game.Wait(1);
				Assert.False(clinicData.ItemFinish(GameClinicItemId.Stethoscope));
				// After 1 s the stethoscope is still held at (200, 50, 0), within 0.01, and not
				// finished; it finishes during the next 2 s, so within 3 s of the drop.
				Assert.True(Vector3.Distance(new Vector3(200, 50, 0), Tool(game, GameClinicItemId.Stethoscope).GetComponent<GameClinicItemNormalDragView>().dragObject.transform.position) < 0.01f);
				game.Wait(2);
				Assert.True(clinicData.ItemFinish(GameClinicItemId.Stethoscope));
				Assert.Equal(new List<int> { 13, 13 }, added);
				PointerInput.Drag(Tool(game, GameClinicItemId.Pill), new Vector2(600, 0));
				game.Wait(1);
				Assert.True(clinicData.ItemFinish(GameClinicItemId.Pill));
				// A finished pill's drag object is shrunk to a zero scale.
				Assert.Equal(Vector3.zero, Tool(game, GameClinicItemId.Pill).transform.Find("Drag").localScale);

				// The stethoscope passed over the Corron's marker; a finished tool does not drag again.
				Assert.False(clinicData.ItemFinish(GameClinicItemId.Corron));
				GameClinicItemNormalDragView spray = Tool(game, GameClinicItemId.Spray).GetComponent<GameClinicItemNormalDragView>();
				// Beginning a drag on the finished spray must not show its drag object, and no
				// further 13 is added, so the list keeps three entries.
				spray.OnBeginDrag(Pointer(new Vector2(112, 534)));
				Assert.False(spray.dragObject.activeSelf);
				Assert.Equal(3, added.Count);
			}
		}
		/// <summary>
		/// Drags each tool onto its marker and lets its treatment finish.
		/// </summary>
		private static void Treat(TestGame game, GameClinicItemId[] tools, float dx)
		{
			foreach (GameClinicItemId id in tools)
			{
				PointerInput.Drag(Tool(game, id), new Vector2(dx, 0));
				// 3.5 s per tool is longer than the 3 s the stethoscope needs in the test above.
				game.Wait(3.5f);
			}
		}

		[Fact]
		public void ShelfSwitchesToTheHalfLeftAndAllEightFillTheBarToTheSkillPopup()
		{
			using (TestGame game = EnterPaid())
			{
				Transform shelf = game.Find("Panel_Category").transform;
				game.Tap("NavBottom");
				// Right after NavBottom the PanelMask catches raycasts, and 0.3 s later it no
				// longer does, with the shelf at y 600.
				Assert.True(game.Find("PanelMask").GetComponent<UnityEngine.UI.Image>().raycastTarget);
				game.Wait(0.3f);
				Assert.False(game.Find("PanelMask").GetComponent<UnityEngine.UI.Image>().raycastTarget);
				Assert.Equal(600, shelf.localPosition.y);

				Treat(game, new[] { GameClinicItemId.Injector, GameClinicItemId.Stethoscope, GameClinicItemId.Pill, GameClinicItemId.Termomete }, 600);
				// Once the four tools of the second half are done, the shelf is back at y 0, and
				// it stays there after the first four.
				Assert.Equal(0, shelf.localPosition.y);
				Treat(game, new[] { GameClinicItemId.Spray, GameClinicItemId.Corron, GameClinicItemId.IceBag, GameClinicItemId.Perspective }, 400);
				Assert.True(game.Get<GameClinicData>().AllItemFinish());
				Assert.Equal(0, shelf.localPosition.y);

				// Finish: 8 × 13 fill the bar; the skill popup adds fitness, a star and a finish.
				GameGlobalData globalData = game.Get<GameGlobalData>();
				GameRoleDB role = globalData.roleInfos(globalData.curRole);
				float fitness = role.fitnesslevel;
				bool finished = false;
				game.Get<ProcessBarFinishedSignal>().AddListener(() => finished = true);
				game.Wait(10);
				// Eight adds of 13 make 104, and the bar is expected to read exactly 100.
				Assert.Equal(100, game.Find("ProcessBar").GetComponent<GameProcessBarManager>().StatusValue);
				Assert.Contains("Popup: SkillLevelPopup", game.Log);
				// The finished signal, the higher fitness, one star and one Doctor finish are
				// checked after a further 8 s, while the popup is up.
				game.Wait(8);
				Assert.True(finished);
				Assert.True(role.fitnesslevel > fitness);
				Assert.Equal(1, role.curStarNum);
				Assert.Equal(1, role.DoctorFinishCount);
				game.Tap("Common_Ok");
				game.Wait(1);
				Assert.Equal(TallenorSceneID.Map, globalData.CurSceneID);
				// After a restart the data is read again through Get, and DoctorFinishCount must
				// still be 1.
				game.Restart();
				globalData = game.Get<GameGlobalData>();
				Assert.Equal(1, globalData.roleInfos(globalData.curRole).DoctorFinishCount);
			}
		}
		[Fact]
		public void XRayMachineFollowsTheDragAndSlotShowsItsTarget()
		{
			using (TestGame game = EnterPaid())
			{
				GameClinicMeachinView xray = game.Find("XRay").GetComponent<GameClinicMeachinView>();
				xray.OnBeginDrag(Pointer(new Vector2(600, 400)));
				xray.OnDrag(Pointer(new Vector2(600, 400)));
				Assert.True(xray.TargetGameObject.activeSelf);
				Assert.False(xray.GetComponent<UnityEngine.UI.Image>().enabled);
				// The target follows the pointer minus (512, 384), shifted by (-70, +70): (600,
				// 400) gives (18, 86), within 0.01.
				Assert.True(Vector2.Distance(new Vector2(600 - 512 - 70, 400 - 384 + 70), xray.TargetGameObject.transform.position) < 0.01f);
				xray.OnEndDrag(Pointer(new Vector2(600, 400)));
				Assert.False(xray.TargetGameObject.activeSelf);
				Assert.Equal(Vector3.zero, xray.TargetGameObject.transform.localPosition);
				// The X-ray view does not take the back button.
				Assert.False(xray.HandleBackButtonPress());

				GameObject slot = game.Find("Slot");
				// While the slot is dragged its image is hidden and its Target child is shown;
				// ending the drag swaps them back.
				slot.GetComponent<GameClinicItemView>().OnBeginDrag(Pointer(Vector2.zero));
				Assert.False(slot.GetComponent<UnityEngine.UI.Image>().enabled);
				Assert.True(slot.transform.Find("Target").gameObject.activeSelf);
				slot.GetComponent<GameClinicItemView>().OnEndDrag(Pointer(Vector2.zero));
				Assert.True(slot.GetComponent<UnityEngine.UI.Image>().enabled);
				Assert.False(slot.transform.Find("Target").gameObject.activeSelf);
			}
		}
	}
}
