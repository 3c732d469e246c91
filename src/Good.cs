/// <summary>Hold slots, 0 to 8: six trade goods, then three kinds of shot.</summary>
public enum Good
{
	Grain,
	Rum,
	Sugar,
	Cloth,
	Spices,
	Silk,
	Knippel,
	Carcass,
	Bomb
}
