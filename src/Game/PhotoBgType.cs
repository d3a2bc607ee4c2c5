namespace Game
{
	/// <summary>
	/// Which background the photo studio shows: the picture panels (ImageBg, the default that
	/// the panels never set) or the live front or back camera.
	/// </summary>
	public enum PhotoBgType
	{
		ImageBg = 0,
		RealBg_FrontCamera,
		RealBg_BackCamera
	}
}
