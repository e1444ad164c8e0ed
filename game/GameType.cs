/// <summary>
/// The training games start at 1: records, TransTime and the result screen's toggle index by
/// (int)type - 1.
/// </summary>
public enum GameType
{
	None = 0,
	Arith = 1,
	Mora,
	Color,
	ESP,
	Cube3D,
	Space,
	Rainbow,
	Memory = 8,
	Survival = 9,
}
