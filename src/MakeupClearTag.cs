/// <summary>
/// The face region of a MakeupClearColliderTag collider, which the clear tool of a category must
/// touch: cheeks, eyes, mouth or the whole face.
/// </summary>
public enum MakeupClearTag
{
	Cheek,
	Eye,
	Mouth,
	face
}
