/*
 * Debug hook: pressing A triggers the achievement manager's test achievement.
 */
using UnityEngine;
using ElvaLia;
using Eltanix;

public class TestAchievement : MonoBehaviour
{
	void Update()
	{
			if (Input.GetKeyDown(KeyCode.A))
			{
					Ben10GameManager.Instance.ArchievementManager.TestAchievement();
			}
	}
}
