namespace Game
{
	/// <summary>
	/// The body renderers of a dancer.
	/// </summary>
	public enum TallenorRoleRendererID
	{
		Head,
		Body,
		EyeBall,
		Eyelash
	}
}
