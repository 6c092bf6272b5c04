using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Attacks of a character: which attacks it has, their speeds, its skill and its projectile.
	/// </summary>
	[System.Serializable]
	public struct AttackConfig
	{
		public bool AvoidAttack;
		public bool CanDoSkill;
		public bool IsSkillAvailable;
		public bool CombileLayers;
		public bool DropAttack;
		public bool JumpAttack;
		public bool MoveAttack;
		public bool RollAttack;
		public bool ShorterEnemyDetection;
		public float AttackSpeed;
		public float RollAttackSpeed;
		public float RollAttackDistance;
		public AnimationCurve MoveAttackCurve;
		public string ProjectilePath;
	}
}
