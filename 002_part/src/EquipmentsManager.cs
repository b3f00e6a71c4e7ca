using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The equipment catalogue. Id 0 stands for no equipment, so the items start at 1. An item's
/// picture is Resources "Equipments/e" + id.
/// </summary>
public static class EquipmentsManager {

	private static GLEquipment[] equipments = new GLEquipment[] {
		new GLEquipment(1, 0, 0),
		new GLEquipment(2, 0, 0),
		new GLEquipment(3, 1, 1),
		new GLEquipment(4, 1, 2),
		new GLEquipment(5, 2, 0),
		new GLEquipment(6, 3, 0)
	};
	private static GLEquipment noEquipment = new GLEquipment(0, 0, 0);

	/// <summary>
	/// The item with this id; no equipment for id 0.
	/// </summary>
	public static GLEquipment GetEquipment(int id) {
		foreach (GLEquipment equipment in equipments) {
			if (equipment.id == id) {
				return equipment;
			}
		}
		return noEquipment;
	}

	/// <summary>
	/// Picks at random an item the player does not have yet, or any item once the player has them
	/// all, and returns its type.
	/// </summary>
	public static int GetRandomItem(out GLEquipment item, out Texture2D texture) {
		List<GLEquipment> items = new List<GLEquipment>();
		foreach (GLEquipment equipment in equipments) {
			if (Array.IndexOf(PreferencesManager.PlayerDefinition.equimentsIds, equipment.id) < 0) {
				items.Add(equipment);
			}
		}
		if (items.Count == 0) {
			items.AddRange(equipments);
		}
		item = items[UnityEngine.Random.Range(0, items.Count)];
		texture = (Texture2D)Resources.Load("Equipments/e" + item.id, typeof(Texture2D));
		return item.type;
	}
}
