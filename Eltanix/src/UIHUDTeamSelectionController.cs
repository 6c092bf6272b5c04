/*
 * Team selection window. Init reads the managers and the selected slot index from the current game
 * mode, then optionally copies the saved team ids into the slot widgets and refreshes the alien
 * list. InitControllers starts the slot, alien and item widgets and places the slot selector. A
 * coroutine then reports the selected member's first equipped item. SelectTeamMember, SelectAlien
 * and SelectItem change the selected slot, swap aliens or equip items through Ben10PlayerManager,
 * and broadcast static events for other panels. Slots are looked up by their TeamMemberIndex,
 * while GetActualTeamSelection orders ids by list position; LoadTeam keeps the two equal by
 * setting each index to its position.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
  /// <summary>
  /// Class controller to select characters in the game.
  /// </summary>
  public class UIHUDTeamSelectionController : UIWindowController
  {
    #region Public Properties

    /// <summary>
    /// Event that occurs when item of the items list is selected.
    /// </summary>
    public static event Action OnItemSelected;

    /// <summary>
    /// Event occurs when item is selected to some alien
    /// </summary>
    public static event Action<string, string, bool> OnChangeItemSelected;

    /// <summary>
    /// Event that occurs when the team selection window is closed.
    /// </summary>
    public static event Action OnTeamSelectionClosed;

    /// <summary>
    /// Carries the selected member's first inventory item id, an empty string when it has none, or,
    /// from SelectAlien, the id of the alien just placed in the slot.
    /// </summary>
    public static event Action<string> OnTeamMemberSelected;

    /// <summary>
    /// These flags choose which lists Init loads and InitControllers starts. Only the team is on by
    /// default.
    /// </summary>
    public bool MustInitTeam = true;

    public bool MustInitAlienList;

    public bool MustInitItemsList;

    public List<UIHUDTeamMember> Team;

    public List<UIHUDCollectibleItem> Items;

    public List<UIHUDAlien> AlienList;

    public UIOmnitrixController OmnitrixController;

    public Image TeamMemberSelector;

    public Image AlienListMemberSelector;

    public Text ObjectTitle;

    public Text ObjectDescription;
    #endregion

    #region Protected Properties

    protected PlayerManager PlayerManager;

    protected CharacterManager CharacterManager;

    /// <summary>
    /// Overwritten in Init from the game mode. While below zero, SelectAlien and SelectItem do
    /// nothing and no slot selector is placed.
    /// </summary>
    protected int CurrentTeamMemberSelected = -1;

    #endregion

    public override void BindEvents()
    {
      // Tutorial steps drive the same SelectAlien and SelectItem paths a player tap would use.
      // UnBindEvents removes them in the same order.
      UITutorialTeamConfiguration.OnSelectAlienTutorial += SelectAlien;
      UITutorialTeamConfiguration.OnSelectItemTutorial += SelectItem;

      base.BindEvents();
    }

    public override void UnBindEvents()
    {
      UITutorialTeamConfiguration.OnSelectAlienTutorial -= SelectAlien;
      UITutorialTeamConfiguration.OnSelectItemTutorial -= SelectItem;

      base.UnBindEvents();
    }

    #region Public Methos
    /// <summary>
    /// The managers must be assigned before LoadTeam, which reads PlayerManager.GetTeam. The base
    /// Init runs last, after the slot data is in place.
    /// </summary>
    public override void Init(bool forceLoad = false)
    {
      PlayerManager = Ben10GameManager.Instance.PlayerManager;
      CharacterManager = Ben10GameManager.Instance.CharacterManager;
      CurrentTeamMemberSelected = Ben10GameManager.Instance.CurrentGameplayGameMode.CurrentTeamMemberSelected;

      if (MustInitTeam)
      {
        LoadTeam();
      }

      if (MustInitAlienList)
      {
        LoadAlienList();
      }
      if (MustInitItemsList)
      {
        LoadItems();
      }

      base.Init(forceLoad);

    }

    public override void InitControllers(bool forceLoad = false)
    {
      if (MustInitTeam)
      {
        InitTeam();
      }

      if (MustInitAlienList)
      {
        InitAlienList();
      }
      if (MustInitItemsList)
      {
        InitItems();
      }

      SetTeamMemberSelectorPosition();

      // A new coroutine starts on every InitControllers call, so repeated calls each fire their
      // own delayed notification.
      StartCoroutine(CheckForTeamInventory());

      if(OmnitrixController != null)
      {
        OmnitrixController.Init(forceLoad);
      }

      if (!string.IsNullOrEmpty(UITutorialsID))
      {
        CheckForTutorials();
      }

    }


    /// <summary>
    /// The tutorial shows only while the PlayerPrefs key named by UITutorialsID is still 0. Once it
    /// is instantiated, that key and two fixed flags are set to 1, so it won't appear again. If
    /// InstantiateTutorial returns null, nothing is stored and the check repeats on the next call.
    /// </summary>
    public override bool CheckForTutorials()
    {
      bool tutorialInitiated = false;

      if (!string.IsNullOrEmpty(UITutorialsID))
      {
        int tutorialItemPreviouslyUnlocked = PlayerPrefs.GetInt(UITutorialsID, 0);

        if (tutorialItemPreviouslyUnlocked == 0)
        {
          UITutorial tutorial = Ben10GameManager.Instance.UITutorialsManager.InstantiateTutorial(UITutorialsID);

          if (tutorial != null)
          {
            tutorial.Init(true);
            PlayerPrefs.SetInt(UITutorialsID, 1);

            PlayerPrefs.SetInt("Open_TeamSelection", 1);
            PlayerPrefs.SetInt("Team_Section_Tutorial", 1);
          }

        }
      }

      return tutorialInitiated;
    }
    #endregion

    #region Protected Methods


    /// <summary>
    /// Waits a second and then notifies the first item in the inventory of the selected team member.
    /// </summary>
    /// <returns>The check for team inventory.</returns>
    protected IEnumerator CheckForTeamInventory()
    {
      // After the one-second wait, the index is read as it stands then, not as it was when the
      // coroutine started. The event fires only if someone is subscribed and the member has at
      // least one inventory item.
      yield return new WaitForSeconds(1f);

      if (OnTeamMemberSelected != null)
      {
        UIHUDTeamMember teamMember = GetTeamMember(CurrentTeamMemberSelected);

        if (teamMember != null && teamMember.PlayerCharacterLevelData != null && teamMember.PlayerCharacterLevelData.Inventory != null)
        {
          if (teamMember.PlayerCharacterLevelData.Inventory.Count > 0)
          {
            OnTeamMemberSelected.Invoke(teamMember.PlayerCharacterLevelData.Inventory[0]);

          }
        }

      }

    }

    /// <summary>
    /// An index that matches no slot is ignored. Otherwise the order is: highlight the slot's
    /// alien, store the index, show and broadcast the first item, move the selector. Example: a
    /// slot whose inventory is ["x"] fills the texts from item "x" and sends "x". An empty
    /// inventory clears both texts and sends an empty string.
    /// </summary>
    public void SelectTeamMember(int teamMemberIndex)
    {
      UIHUDTeamMember teamMember = GetTeamMember(teamMemberIndex);
      if (teamMember != null)
      {
        SelectAlienInAlienList(teamMember.CharacterDataId);

        CurrentTeamMemberSelected = teamMemberIndex;

        if (teamMember.PlayerCharacterLevelData.Inventory != null && teamMember.PlayerCharacterLevelData.Inventory.Count > 0)
        {
          SetAlienItemText(teamMember.PlayerCharacterLevelData.Inventory[0]);

          if (OnTeamMemberSelected != null)
          {
            OnTeamMemberSelected.Invoke(teamMember.PlayerCharacterLevelData.Inventory[0]);
          }
        }
        else
        {
          SetAlienItemText(string.Empty);

          if (OnTeamMemberSelected != null)
          {
            OnTeamMemberSelected.Invoke(string.Empty);
          }
        }

        SetTeamMemberSelectorPosition();
      }
    }


    /// <summary>
    /// Runs only when the alien is in no slot and a slot is selected. Example: team [a, b, c] with
    /// slot 1 selected and d chosen. It unequips b's items, puts d in slot 1, saves [a, d, c],
    /// refreshes the alien list and broadcasts "d".
    /// </summary>
    public void SelectAlien(string alienId)
    {

      if (!IsAlienOnTeam(alienId) && CurrentTeamMemberSelected >= 0)
      {
        SelectAlienInAlienList(alienId);

        UIHUDTeamMember teamMember = GetTeamMember(CurrentTeamMemberSelected);

        // Must run before the slot's id is replaced, since it unequips the items of the alien
        // leaving the team.
        DeselectItemsForAlien(teamMember.CharacterDataId);

        teamMember.CharacterDataId = alienId;
        teamMember.Init(true);

        Ben10GameManager.Instance.Ben10PlayerManager.SetTeam(GetActualTeamSelection());

        LoadAlienList();

        if (OnTeamMemberSelected != null)
        {
          OnTeamMemberSelected.Invoke(alienId);
        }

      }
    }

    /// <summary>
    /// Looks up the character's inventory list and calls UnEquipItemsToPlayerCharacter once for
    /// each entry in it.
    /// </summary>
    public void DeselectItemsForAlien(string alienId)
    {
      PlayerCharacterLevelData playerCharacter = Ben10PlayerManager.Instance.GetPlayerCharacter(alienId);
      List<string> unequipedItems = playerCharacter.Inventory;
      if (unequipedItems != null && unequipedItems.Count > 0)
      {
        for (int i = 0; i < unequipedItems.Count; i++)
        {
          Ben10GameManager.Instance.Ben10PlayerManager.UnEquipItemsToPlayerCharacter(alienId, unequipedItems[i]);
        }
      }
    }

    /// <summary>
    /// Works as a toggle. A not-yet-equipped item is equipped only if the player inventory holds it
    /// with MaxUsages above zero, and an equipped one is unequipped. When neither applies, the slot
    /// data, texts and events are still refreshed.
    /// </summary>
    public void SelectItem(string itemId)
    {
      // Both checks run before the guard; IsItemEquipedOnAlien indexes the team list with the
      // current index, so it is only called for a valid selected slot.
      bool equiped = CurrentTeamMemberSelected >= 0 && IsItemEquipedOnAlien(itemId);
      bool available = IsItemSelectedAvailable(itemId);
      bool used = false;
      
      if (CurrentTeamMemberSelected >= 0)
      {
        UIHUDTeamMember teamMember = GetTeamMember(CurrentTeamMemberSelected);

        if (!equiped && available)
        {
          Ben10GameManager.Instance.Ben10PlayerManager.EquipItemsToPlayerCharacter(teamMember.CharacterDataId, itemId);
          used = true;
        }
        else if (equiped)
        {
          Ben10GameManager.Instance.Ben10PlayerManager.UnEquipItemsToPlayerCharacter(teamMember.CharacterDataId, itemId);
        }

        // Update the player character model
        teamMember.PlayerCharacterLevelData = CharacterManager.GetPlayerCharacterLevelData(teamMember.CharacterDataId);

        //Update the UI to notify that the player has select the item.
        OnItemSelected();

        // The item's text is shown even when this call has just unequipped it.
        SetAlienItemText(itemId);

        // Rebuilds the slot widget from the level data refreshed just above.
        teamMember.Init(true);

        // The flag is true only when this call equipped the item. It is false when the item was
        // unequipped or left unchanged.
        OnChangeItemSelected(itemId, teamMember.CharacterDataId, used ? true : false);
      }

    }


    /// <summary>
    /// Example: an item id ending in "3" puts "3" into the title's placeholder, and GetItemAmount
    /// fills the description's. An empty id, or no ItemsManager, clears both texts. An id
    /// ItemsManager does not know leaves the texts as they were.
    /// </summary>
    public virtual void SetAlienItemText(string itemId)
    {
      if(Singleton<ItemsManager>.Instance != null && !string.IsNullOrEmpty(itemId))
      { 
        ItemData data = Singleton<ItemsManager>.Instance.GetItem(itemId);

        if (data != null)
        {
          string title = Ben10GameManager.Instance.LanguageManager.GetTextValue(data.Name);
          string formattedTitle = string.Format(title, data.Id.Substring(data.Id.Length - 1, 1));

          Ben10GameManager.Instance.LanguageManager.ChangeTextValue(formattedTitle, ObjectTitle);

          string description = Ben10GameManager.Instance.LanguageManager.GetTextValue(data.Description);
          string formattedDescription = string.Format(description, GetItemAmount(data));

          Ben10GameManager.Instance.LanguageManager.ChangeTextValue(formattedDescription, ObjectDescription);

        }
      }
      else
      {
        ObjectTitle.text = string.Empty;
        ObjectDescription.text = string.Empty;
      }
    }


    /// <summary>
    /// Type 1 shows the raw Quantity. Any other type shows Percentage times 100, so 0.25 becomes
    /// "25".
    /// </summary>
    public virtual string GetItemAmount(ItemData data)
    {
      string amount = string.Empty;
      if (data.Type == 1)
      {
        //Quantity
        amount = data.Quantity.ToString();
      }
      else
      {
        //Percentage.
        amount = (data.Percentage * 100).ToString();
      }
      return amount;
    }

    public virtual void SelectAlienInAlienList(string alienId)
    {
      // Highlighting here only moves the alien selector image.
      SetAlienListMemberSelectorPosition(alienId);
    }

    /// <summary>
    /// Only the first id in the list is passed on.
    /// </summary>
    protected void SelectItemInItemList(List<string> itemIds)
    {
      if (itemIds != null && itemIds.Count > 0)
      {
        SelectItemInItemList(itemIds[0]);
      }
    }

    public virtual void SelectItemInItemList(string itemId)
    {

    }


    /// <summary>
    /// Copies saved ids into slots by list position and sets each slot's TeamMemberIndex to that
    /// position. Example: three slots and two ids leave slot 2 unchanged. An empty or null saved
    /// team leaves every slot as it was.
    /// </summary>
    protected void LoadTeam()
    {
      List<string> ids = PlayerManager.GetTeam();
      if (ids != null && ids.Count > 0)
      {
        if (Team != null && Team.Count > 0)
        {
          int idsCount = ids.Count;
          for (int i = 0, count = Team.Count; i < count; i++)
          {
            UIHUDTeamMember slot = Team[i];
            if (slot != null && i < idsCount)
            {
              slot.TeamMemberIndex = i;
              slot.CharacterDataId = ids[i];
            }

          }
        }
      }
    }

    protected void LoadItems()
    {
    }


    protected void LoadAlienList()
    {
      if (AlienList != null && AlienList.Count > 0)
      {
        foreach (UIHUDAlien alienListElement in AlienList)
        {
          if (alienListElement != null)
          {
            // Unlike InitAlienList, this calls Init without the force flag.
            alienListElement.Init();
          }
        }
      }
    }

    protected void InitTeam()
    {
      if (Team != null && Team.Count > 0)
      {
        foreach (UIHUDTeamMember slot in Team)
        {
          if (slot != null)
          {
            slot.Init(true);
          }

        }
      }
    }


    /// <summary>
    /// Copies the anchors of the slot whose TeamMemberIndex equals the selected index. When no slot
    /// matches, as with -1, the selector is neither moved nor hidden. If several match, the last
    /// one wins.
    /// </summary>
    protected void SetTeamMemberSelectorPosition()
    {
      if (Team != null && Team.Count > 0)
      {
        foreach (UIHUDTeamMember slot in Team)
        {
          if (slot != null && slot.TeamMemberIndex == CurrentTeamMemberSelected && TeamMemberSelector != null)
          {
            TeamMemberSelector.rectTransform.anchorMax = slot.GetComponent<RectTransform>().anchorMax;
            TeamMemberSelector.rectTransform.anchorMin = slot.GetComponent<RectTransform>().anchorMin;

            TeamMemberSelector.gameObject.SetActive(true);
          }

        }
      }
    }

    protected void SetAlienListMemberSelectorPosition(string alienId)
    {
      if (AlienList != null && AlienList.Count > 0)
      {
        foreach (UIHUDAlien alien in AlienList)
        {
           // Ids are compared with ==, which compares string contents. The selector takes the
           // matching entry's anchors, so both must share a parent layout for the highlight to
           // line up.
           if (alien != null && alien.CharacterDataId == alienId && AlienListMemberSelector != null)
          {
            AlienListMemberSelector.rectTransform.anchorMax = alien.GetComponent<RectTransform>().anchorMax;
            AlienListMemberSelector.rectTransform.anchorMin = alien.GetComponent<RectTransform>().anchorMin;

            AlienListMemberSelector.gameObject.SetActive(true);
          }
        }
      }
    }

    protected void InitAlienList()
    {
      if (AlienList != null && AlienList.Count > 0)
      {
        foreach (UIHUDAlien alienListElement in AlienList)
        {
          if (alienListElement != null)
          {
            alienListElement.Init(true);
          }
        }
      }
    }

    protected void InitItems()
    {
      if (Items != null && Items.Count > 0)
      {
        foreach (UIHUDCollectibleItem itemListElement in Items)
        {
          if (itemListElement != null)
          {
            itemListElement.Init(true);
          }
        }
      }
    }

    /// <summary>
    /// The index must lie in [0, Team.Count) even though the search matches TeamMemberIndex, not
    /// list position. Example: with three slots, index 3 returns null without searching. The first
    /// match is returned.
    /// </summary>
    protected UIHUDTeamMember GetTeamMember(int index)
    {
      UIHUDTeamMember teamMember = null;
      if (Team != null)
      {
        if (index >= 0 && Team.Count > index)
        {
          for (int i = 0, count = Team.Count; i < count; i++)
          {
            UIHUDTeamMember member = Team[i];
            if (member.TeamMemberIndex == index)
            {
              teamMember = member;
              break;
            }
          }
        }
      }

      return teamMember;

    }

    /// <summary>
    /// Checks if the member is already on the team.
    /// </summary>
    /// <returns><c>true</c>, if member was on teamed, <c>false</c> otherwise.</returns>
    /// <param name="member">Member.</param>
    public virtual bool IsAlienOnTeam(string member)
    {
      // Compares the id with each slot's CharacterDataId, so an alien already in the selected slot
      // also counts as on the team.
      bool onTeam = false;
      foreach (UIHUDTeamMember characterId in Team)
      {
        if (characterId.CharacterDataId.Equals(member))
        {
          onTeam = true;
          break;
        }
      }
      return onTeam;
    }

    /// <summary>
    /// Checks if the item is already equiped on the aliwn
    /// </summary>
    /// <returns><c>true</c>, if is equiped, <c>false</c> otherwise.</returns>
    /// <param name="itemId">Item identifier.</param>
    public virtual bool IsItemEquipedOnAlien(string itemId)
    {
      bool isEquiped = false;
      // Indexes by list position, unlike GetTeamMember. The two agree only while each slot's
      // TeamMemberIndex equals its position, as LoadTeam sets it.
      string characterId = GetActualTeamSelection()[CurrentTeamMemberSelected];
      List<string> inventory = Ben10GameManager.Instance.Ben10PlayerManager.GetPlayerCharacter(characterId).Inventory;
      if (inventory != null && inventory.Count > 0 && inventory.Contains(itemId))
      {
        isEquiped = true;
      }
      return isEquiped;
    }

    /// <summary>
    /// Checks if the selected item is available to select
    /// </summary>
    /// <returns><c>true</c>, if is available, <c>false</c> otherwise.</returns>
    /// <param name="itemId">Item identifier.</param>
    public virtual bool IsItemSelectedAvailable(string itemId)
    {
      bool isAvailable = false;
      List<PlayerCollectibleItemData> inventory = Ben10GameManager.Instance.Ben10PlayerManager.GetPlayerInventory();
      // Any inventory entry with this id and MaxUsages above zero makes the item available. The
      // loop still scans the rest without changing the result.
      foreach (PlayerCollectibleItemData item in inventory)
      {
        if (item.Id.Equals(itemId) && item.MaxUsages > 0)
        {
          isAvailable = true;
        }
      }

      return isAvailable;
    }


    /// <summary>
    /// Returns the actual team, that can be used to save the team
    /// </summary>
    /// <returns>The actual team selection.</returns>
    public virtual List<string> GetActualTeamSelection()
    {
      // Ids come in Team list order, so SetTeam saves the team in slot order.
      List<string> team = new List<string>();

      foreach (UIHUDTeamMember teamMember in Team)
      {
        team.Add(teamMember.CharacterDataId);
      }


      return team;
    }

    /// <summary>
    /// Close the user interface screen.
    /// </summary>
    /// <param name="instantAction">A value indicating whether to make the action instantly or not.</param>
    public override void Close(bool instantAction = false, Action<UIWindowController> closedCallback = null)
    {
      base.Close(instantAction, closedCallback);

      // The event is raised after the base close. ClosePopUp raises it too, so both closing paths
      // notify listeners such as the team section.
      if (OnTeamSelectionClosed != null)
      {
        OnTeamSelectionClosed();
      }
    }


    /// <summary>
    /// Closes the popup.
    /// </summary>
    /// <param name="clearQueue">If set to <c>true</c> clear queue.</param>
    public override void ClosePopUp(bool clearQueue)
    {
      base.ClosePopUp(clearQueue);

      if (OnTeamSelectionClosed != null)
      {
        OnTeamSelectionClosed();
      }
    }


    public virtual void ShowTeamMemberDetails(int teamMemberIndex)
    {
      UIHUDTeamMember teamMember = GetTeamMember(teamMemberIndex);

      if (teamMember != null)
      {
        // The id is stored in the game mode before the popup opens. UIImproveAlienController reads
        // it back in ShowAlienConfiguration.
        Ben10GameManager.Instance.CurrentGameplayGameMode.CharacterIdSelected = teamMember.CharacterDataId;
        ShowPopUp((int)Ben10PopUpManager.PopUpType.UpgradeCharacterPopUp, false);
      }
    }
    #endregion
  }
}
