/// <summary>
/// String constants shared across the game: resource paths for nail-salon particles and category
/// button sprites, nail audio identifiers, a store message key and a popup name.
/// </summary>
public class PlayerKey
{
	public const string Nailsalon_Particle_001 = "particle/Particle_nail_star_001";

	public const string Nailsalon_Particle_002 = "particle/Particle_nail_star_002";

	public const string GameAudioType_Nail_Remove = "4.01";

	public const string GameAudioType_Nail_Replace = "4.02";

	public const string Store_NoInternet = "Store_NoInternet";

	public const string popup_role_profile = "PopupRoleProfile";

	public const string button_category_focus = "Category/btn_focus";

	public const string button_category_normal = "Category/btn_normal";
}
