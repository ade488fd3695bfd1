/*
 * Unequips worn clothing when its slot is clicked: the item returns to the inventory, its stat
 * bonuses are subtracted and the slot goes back to its empty sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmoryItemSprite : MonoBehaviour {

    public Sprite TempSprite;
    public Image SlotImage;
    public ItemType Type;
    public Slot slot;

    void Awake() {
        SlotImage = GetComponent<Image>();
        // The starting sprite serves as the empty-slot image that is restored on unequip.
        TempSprite = SlotImage.sprite;
    }
    public void Onclick() {
        if (GameController.Instance.playerData.InventorySize < GameController.Instance.playerData.InventoryMaxSize && Type != ItemType.Bag) {
            var tempItemData = ItemsSetup.Instance.itemsDictionary[Type];
            var tempClothesData = tempItemData as ClothesStats;
            // Fists marks an empty slot, so clicking it changes nothing.
            if (Type != ItemType.Fists) {
                SlotImage.sprite = TempSprite;
                GameController.Instance.Slots.Remove(slot);
                GameController.Instance.LootTheItem(Type);
                GameController.Instance.playerData.ChangeMaxStats(-tempClothesData.AddHealth, -tempClothesData.AddEnergy, -tempClothesData.AddWarm, -tempClothesData.WarmCoaf, -tempClothesData.DamageResistance, 0);
                Type = ItemType.Fists;
            }
        }
    }
}
