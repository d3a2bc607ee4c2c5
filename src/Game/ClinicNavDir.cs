namespace Game
{
	/// <summary>
	/// Which half of the clinic shelf a navigation button leads to.
	/// </summary>
	public enum ClinicNavDir
	{
		Top,
		Bottom
	}
}
