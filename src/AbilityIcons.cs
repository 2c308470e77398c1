using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle's ability icons on the three ability buttons. A hero knows its slot 1 ability from
/// level 1, slot 2 from level 5 and slot 3 from level 10. The first time hero X reaches slot Y,
/// GameInformation.notifiedXY is set and a notice is shown.
/// </summary>
public class AbilityIcons : MonoBehaviour {

	public CombatSystem combatSystem;
	public MyNotification notification;
	public Image[] abilityIcons = new Image[3];

	private int[] levelForSlot = { 1, 5, 10 };

	public void RefreshAbilityIcons () {
		for (int slot = 1; slot <= 3; slot++) {
			abilityIcons[slot - 1].sprite = Resources.Load<Sprite>(
				"Art/Abilities/" + combatSystem.currentlySelectedCharacter.name + "/" + slot);
		}
	}

	public void CheckLevel () {
		for (int slot = 1; slot <= 3; slot++) {
			// The selected hero's icon of an ability not yet known is hidden.
			abilityIcons[slot - 1].enabled = combatSystem.currentlySelectedCharacter.CharacterLevel >= levelForSlot[slot - 1];

			foreach (Character hero in combatSystem.characters) {
				FieldInfo notified = typeof(GameInformation).GetField("notified" + hero.characterID + slot);
				if (hero.CharacterLevel >= levelForSlot[slot - 1] && !(bool)notified.GetValue(null)) {
					notified.SetValue(null, true);
					notification.ReStartTick(hero.CharacterName + " learned a new ability!");
				}
			}
		}
	}
}
