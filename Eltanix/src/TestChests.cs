/*
 * Keyboard test harness for chest rewards: C, A or B map to chest 1, 2 or 3. OpenChest builds one
 * reward, records it with the score and chest managers, then shows a popup.
 */
using UnityEngine;
using System.Collections.Generic;
using ElvaLia;
using Eltanix;

public class TestChests : MonoBehaviour
{
	protected const string CHEST_01 = "Chest_LVL1";
	protected const string CHEST_02 = "Chest_LVL2";
	protected const string CHEST_03 = "chest_dailyChallenge";

	void Update()
	{
		// Because of the else-if chain, if several keys are released in one frame only the first
		// match opens, checked in the order C, A, B.
		if (Input.GetKeyUp(KeyCode.C))
		{
			OpenChest(1);
		}
		else if (Input.GetKeyUp(KeyCode.A))
		{
			OpenChest(2);
		}
		else if (Input.GetKeyUp(KeyCode.B))
		{
			OpenChest(3);
		}

	}

	public void OpenChest(int chestNumber)
	{
		string chestId = null;
		// Any number other than 1 to 3 leaves chestId null, so the guard below makes the call do
		// nothing.
		switch (chestNumber)
		{
			case 1:
				chestId = CHEST_01;
				break;
			case 2:
				chestId = CHEST_02;
				break;
			case 3:
				chestId = CHEST_03;
				break;
		}
		if(!string.IsNullOrEmpty(chestId))
		{
			Ben10GameManager.Instance.Ben10ScoreManager.Init(true);
			// RewardList is replaced rather than appended to, so each call leaves exactly one
			// reward holding one item with amount 1.
			Ben10GameManager.Instance.ChestManager.RewardList = new List<ChestManager.ChestRewardData>();
			ChestManager.ChestRewardData tmpChestReward = new ChestManager.ChestRewardData();
			tmpChestReward.ChestId = chestId;
			tmpChestReward.Items = new List<StoreItemData>();
			StoreItemData tmpStoreItemData = new StoreItemData();
			tmpStoreItemData.Amount = 1;
			tmpStoreItemData.Id = "coins_01";
			tmpStoreItemData.ImagePath = "1";
			tmpChestReward.Items.Add(tmpStoreItemData);
			Ben10GameManager.Instance.Ben10ScoreManager.ChestsCollected.Add(chestId);
			Ben10GameManager.Instance.ChestManager.RewardList.Add(tmpChestReward);
			if(chestNumber == 3)
			{
				Ben10GameManager.Instance.PopUpManager.Show(30, false);
			}else
				Ben10GameManager.Instance.PopUpManager.Show(18, false);
			

		}
	}
}
