/*
 * Checks the photo studio through simulated pointer input: the three background panels and their
 * drag, the camera and album buttons, moving, turning and zooming the dancer, the sparkle, and
 * taking and saving a photo. Most tests start from Studio, which marks the studio bought before
 * entering. One test enters unpaid to check that the lock blocks dragging.
 */
using System.IO;
using System.Linq;
using Game;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Tests
{
	/// <summary>
	/// The photo studio: backgrounds, camera and album, posing, sparkle, taking and saving a photo.
	/// </summary>
	public class PhotoTests
	{
		[Fact]
		public void PanelsShowTheThreeBackgroundsAndALongDragStepsToTheNextWhileAShortOneGlidesBack()
		{
			using (TestGame game = Studio())
			{
				// Panels are read in hierarchy order. The centre starts at index 1, the spa
				// background.
				GamePhotoBgImageView[] panels = game.Find("Canvas").GetComponentsInChildren<GamePhotoBgImageView>();
				Assert.Equal(new[] { "dressup_background", "spa-bg", "coverpage_bg" }, panels.Select(p => p.GetComponent<RawImage>().texture.name));
				Assert.Equal(1, GamePhotoStudioData.Instance.PhotoStudioCenterImageIndex);

				// A 100-pixel drag is too short to switch, so the three panels glide back to
				// -1024, 0 and 1024.
				PointerInput.Drag(game.Find("Backdrop"), new Vector2(100, 0));
				game.Wait(1);
				Assert.Equal(new[] { -1024f, 0, 1024 }, panels.Select(p => p.transform.localPosition.x));

				// A -400-pixel drag steps on: panel 2 becomes the centre at 0 and panel 0 wraps
				// round to 1024. Panel 0 keeps its own image path, so the panels move rather than
				// swap pictures.
				PointerInput.Drag(game.Find("Backdrop"), new Vector2(-400, 0));
				game.Wait(1);
				Assert.Equal(new[] { 1024f, -1024, 0 }, panels.Select(p => p.transform.localPosition.x));
				Assert.Equal(2, GamePhotoStudioData.Instance.PhotoStudioCenterImageIndex);
				Assert.Equal("dressup_background", panels[0].tallenorAssetData.imgPath);
			}
		}

		[Fact]
		public void TheLiveCameraNeedsThePermissionAndTheShieldIgnoresTapsForAMoment()
		{
			using (TestGame game = Studio())
			{
				// Without the camera permission the tap leaves the picture mode in place, with its
				// album button.
				game.Tap("Button_SwitchToCameraImageBg");
				game.Wait(1);
				Assert.NotNull(game.Find("Button_PickImageFromAlbum"));
				Assert.Null(game.Find("Button_SwitchToImageBg"));

				AndroidPermissionsWrapper.GrantForTest("android.permission.CAMERA");
				game.Tap("Button_SwitchToCameraImageBg");
				// Tapped 0.1 seconds after switching, the back button is ignored and the camera
				// buttons stay. After another 0.5 seconds the same tap returns to the picture
				// mode.
				game.Wait(0.1f);
				game.Tap("Button_SwitchToImageBg");
				Assert.NotNull(game.Find("Button_ChangeFrontOrBackCamera"));
				Assert.Null(game.Find("Button_SwitchToCameraImageBg"));
				// No camera frame is expected on the back camera image.
				Assert.Null(game.Find("RealBg_BackCamera").GetComponent<RawImage>().texture);

				game.Wait(0.5f);
				game.Tap("Button_SwitchToImageBg");
				Assert.NotNull(game.Find("Button_SwitchToCameraImageBg"));
			}
		}

		[Fact]
		public void AnAlbumPictureGoesToTheCentrePanelAndAMissingFileKeepsTheOldPicture()
		{
			// The album pick reads its picture from under this folder. The finally block deletes
			// the folder so no other test sees the file.
			string folder = Path.Combine(Application.dataPath, "TallenorCommon");
			using (TestGame game = Studio())
			{
				RawImage centre = game.Find("BgImage1").GetComponent<RawImage>();
				game.Tap("Button_PickImageFromAlbum");
				game.Wait(1.5f);
				// With no file present, the centre panel takes the album type but keeps its spa
				// picture.
				Assert.Equal(PhotoAssetsType.Album, centre.GetComponent<GamePhotoBgImageView>().tallenorAssetData.type);
				Assert.Equal("spa-bg", centre.texture.name);

				try
				{
					string path = Path.Combine(folder, "CommonTools/Textures/texture_loading_indicator.png");
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					// A 16 by 8 PNG is written at the loading-indicator path and then picked, so
					// the centre texture becomes 16 pixels wide.
					File.WriteAllBytes(path, new Texture2D(16, 8).EncodeToPNG());
					game.Tap("Button_PickImageFromAlbum");
					game.Wait(1.5f);
					Assert.Equal(16, centre.texture.width);
				}
				finally
				{
					Directory.Delete(folder, true);
				}
			}
		}

		[Fact]
		public void DragsOnHerMoveTheStageTwoFingersTurnHerAPinchZoomsAndUsedTipsStayHidden()
		{
			using (TestGame game = Studio())
			{
				GameObject role = game.Find("ballet");
				// Positions are compared in screen space at the collider's centre. A drag that
				// starts on the shutter button must not move her.
				Vector3 start = Camera.main.WorldToScreenPoint(role.GetComponent<Collider>().bounds.center);
				PointerInput.Drag(game.Find("Photo_ScreenShot"), new Vector2(100, 50));
				Assert.Equal(start, Camera.main.WorldToScreenPoint(role.GetComponent<Collider>().bounds.center));

				PointerInput.Drag(role, new Vector2(100, 0), 30); // slowly: no swipe
				Vector3 moved = Camera.main.WorldToScreenPoint(role.GetComponent<Collider>().bounds.center) - start;
				// She follows the 100-pixel drag to within one pixel in x and y.
				Assert.InRange(moved.x, 99, 101);
				Assert.InRange(moved.y, -1, 1);
				PointerInput.TwoFingers(role, 0, new Vector2(100, 0));
				// Two fingers moved 100 pixels turn her to -50 degrees. DeltaAngle maps a stored
				// angle such as 310 into the range -180 to 180 for the check.
				Assert.Equal(-50f, Mathf.DeltaAngle(0, role.transform.eulerAngles.y), 3);
				PointerInput.TwoFingers(role, 300, Vector2.zero);
				// A 300 pinch moves the camera to z 2.03. An equal second pinch ends at 2 rather
				// than stepping further.
				Assert.Equal(2.03f, Camera.main.transform.localPosition.z, 3);
				PointerInput.TwoFingers(role, 300, Vector2.zero);
				Assert.Equal(2f, Camera.main.transform.localPosition.z, 3);

				game.Restart();
				PsdkBilling.MarkPurchasedForTest("Photobooth");
				game.Enter(TallenorSceneID.Photo);
				// After a restart, the gesture tips already used stay hidden, while the background
				// tip, never used here, still shows.
				Assert.Null(game.Find("oneFingerDragTip"));
				Assert.Null(game.Find("TwoFingerDragTip"));
				Assert.Null(game.Find("pinchTip"));
				Assert.NotNull(game.Find("bgTip"));
			}
		}

		[Fact]
		public void TheSparkleShowsForTwoSecondsAndATapWhileItShowsIsIgnored()
		{
			using (TestGame game = Studio())
			{
				// The second tap at one second is ignored. Had it restarted the sparkle, the
				// sparkle would still show at 2.1 seconds, where the check expects it gone.
				game.Tap("Photo_ParticleEffect");
				game.Wait(1);
				game.Tap("Photo_ParticleEffect");
				Assert.NotNull(game.Find("Particle_suit"));
				game.Wait(1.1f);
				Assert.Null(game.Find("Particle_suit"));
			}
		}

		[Fact]
		public void APhotoIsTakenAtHalfScreenSizeSavedOnceAndASecondPhotoSavesToo()
		{
			using (TestGame game = Studio())
			{
				game.Tap("Photo_ScreenShot");
				game.Wait(1);
				// LoadImage replaces the 2 by 2 size, and the saved file is expected at 512 by
				// 384.
				Texture2D photo = new Texture2D(2, 2);
				photo.LoadImage(File.ReadAllBytes(Path.Combine(Application.temporaryCachePath, "ZenmeNia_SuperModel_PhotoStudio_ZenmeNia.png")));
				Assert.Equal(new[] { 512, 384 }, new[] { photo.width, photo.height });

				// Two quick taps save only once, giving one album-unavailable line, and the photo
				// view closes. A second photo then saves again, making two such lines.
				game.Tap("Photo_SavePhoto");
				game.Tap("Photo_SavePhoto");
				game.Wait(1);
				Assert.Null(game.Find("PhotoStudio_Photo_Prefab"));
				Assert.Single(game.Log, line => line.StartsWith("Photo album unavailable"));
				game.Tap("Photo_ScreenShot");
				game.Wait(1);
				game.Tap("Photo_SavePhoto");
				game.Wait(1.5f);
				Assert.Equal(2, game.Log.Count(line => line.StartsWith("Photo album unavailable")));
			}
		}

		[Fact]
		public void UnpaidADragOnHerUnderTheLockMovesNothing()
		{
			using (TestGame game = new TestGame())
			{
				game.Enter(TallenorSceneID.Photo);
				Collider role = game.Find("ballet").GetComponent<Collider>();
				Vector3 start = Camera.main.WorldToScreenPoint(role.bounds.center);
				// Unpaid, her screen position stays unchanged after the drag.
				PointerInput.Drag(role.gameObject, new Vector2(100, 0), 30);
				Assert.Equal(start, Camera.main.WorldToScreenPoint(role.bounds.center));
			}
		}

		/// <summary>
		/// The studio, bought, with its backgrounds laid out.
		/// </summary>
		private static TestGame Studio()
		{
			TestGame game = new TestGame();
			// Marked bought before entering so the studio opens unlocked. The caller disposes the
			// returned game.
			PsdkBilling.MarkPurchasedForTest("Photobooth");
			game.Enter(TallenorSceneID.Photo);
			return game;
		}
	}
}
