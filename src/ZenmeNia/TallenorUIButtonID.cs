namespace ZenmeNia
{
	/// <summary>
	/// Ids of the buttons that scenes and popups handle by id rather than by name.
	/// </summary>
	public enum TallenorUIButtonID
	{
		None,
		Common_Ok,
		Common_MainStore,
		Popup_Close,
		Popup_Save,
		Photo_ChangeCamera,
		Photo_ParticleEffect,
		Photo_PickImageByAlbum,
		Photo_SavePhoto,
		Photo_ScreenShot,
		Photo_SwitchToCamera,
		Photo_SwitchToImageBg
	}
}
