namespace ElvaLia
{
	/// <summary>
	/// Phases of a character skill: Ready to use, running (Active, under several names) for
	/// SkillTime, then recharging (Cooldown, under several names) for FreezeTime.
	/// </summary>
	public enum CharacterSkillState
	{
		Ready = 0,
		Active = 1,
		Using = Active,
		Action = Active,
		WaitingTime = Active,
		RUNNING = Active,
		Cooldown = 2,
		Freezing = Cooldown,
		FreezeTime = Cooldown
	}
}
