/// <summary>
/// Player skills; Ship scales speed, turning, spread, crits, reward and armor by their levels.
/// </summary>
public enum Skills
{
	Agility,
	Accuracy,
	Sailing,
	CritRate,
	Repair,
	Luck,
	Charisma,
	Armor
}
