namespace ElvaLia
{
	/// <summary>
	/// Phases of a character skill: Ready to use, Active for SkillTime, then Cooldown (recharging)
	/// for FreezeTime.
	/// </summary>
	public enum CharacterSkillState
	{
		Ready = 0,
		Active = 1,
		Cooldown = 2
	}
}
