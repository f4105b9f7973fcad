/// <summary>
/// What a pickable item on the ground gives.
/// </summary>
public enum ItemType
{
	Gun,
	AmmoBox,
	BiochemBox,
	Prop,
	Honor,
	Explosive,
}
