/// <summary>
/// A salon tab (hairstyle, brush dye, one-tap dye) or a wash and style tool step.
/// </summary>
public enum HairsalonCategory
{
	HairDress,
	HairColor,
	HairColorAuto,
	Shampoo,
	Shower,
	Direr,
	Curler,
	Scissors
}
